/*
 * Copies each address in the shared AddressList, reached through Global.Get(), into the group
 * table and writes it as an XML row between the console start and end markers. RunTest and
 * RunDebug read the same list and report only how many addresses it holds. None of these methods
 * queries anything else.
 */
using System;
using MISExtractor;
using MISExtractor.Groups;
using System.Data.SqlClient;
using LanvaRa.Contacts;
using System.Data;
using LanvaRa;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSAddresses : MISAddress
    {
        public override void RunLive()
        {
            base.WriteConsoleStart();
            // ############ START ################

            try
            {
                DataRow row;
                //Populate the groupTable from API
                foreach (global::SIMSExtractorLibrary.Classes.Address value in Global.Get().AddressList)
                {
                    // Each address gets a fresh row. Its Reference goes into Id unchanged, without
                    // the school-reference prefix that the report-based groups add.
                    row = groupTable.NewRow();

                    row["Id"] = value.Reference;
                    row["Apartment"] = value.Apartment;
                    row["HouseName"] = value.HouseName;
                    row["HouseNumber"] = value.HouseNumber;
                    row["Street"] = value.Street;
                    row["District"] = value.District;
                    row["Town"] = value.Town;
                    row["County"] = value.County;
                    row["Country"] = value.Country;
                    row["PostCode"] = value.PostCode;


                    // Write the row to the XML file
                    base.WriteRowToXML(row);
                }
            }
            catch (Exception ex)
            {
                // The try wraps the whole loop, so the first failing address ends the extraction
                // of every address after it, and the exception is only logged.
                base.WriteToLog(ex);
            }

            // ############ END ################
            base.WriteConsoleEnd();
        }

        public override int RunTest()
        {
            // Returns the count without writing any rows.
            return Global.Get().AddressList.Count;
        }

        protected override void RunDebug(bool full)
        {
            base.WriteToDebug("Extracting Addresses:");
            base.WriteToDebug("Total: " + Global.Get().AddressList.Count);
        }

        protected override void PreRequirements(String[] args) { }

        protected override void PostRequirements(String[] args) { }
    }
}
