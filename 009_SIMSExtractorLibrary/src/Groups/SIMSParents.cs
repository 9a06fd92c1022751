/*
 * Exports parent contacts from a report: the main parents report or, when the constructor flag is
 * set, the pre-admission one. RunLive first stamps the current time into that report's parameter
 * file. It then keeps only rows whose pupil id matches a pupil in the PupilsList that SIMSPupils
 * fills, so pupils must be extracted first. For each kept row it builds student and contact ids
 * (base64 of joined fields in merge mode, school-prefixed ids otherwise), records merge ids in
 * ParentMergeIds, and adds the row's address to AddressList the first time its reference is seen.
 * An error in a row is logged and only that row is skipped.
 */
using System;
using System.Collections.Generic;
using MISExtractor.Groups;
using WelsaNo;
using WelsaNo.Encryption;
using SIMSExtractorLibrary.Classes;
using System.Data;
using System.Xml;
using SIMSExtractorLibrary.SIMSExceptions;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSParents : MISParents
    {
        /// <summary>
        /// Number of columns RunReportTest checks against; indices 0 to 23 are read below, from
        /// pupil id through post code.
        /// </summary>
        private int columnsCount = 24;
        private SIMSPermissions simsPermissions;
        /// <summary>
        /// When set, RunLive and RunTest read the DtPreParents report instead of this group's table
        /// name.
        /// </summary>
        private bool preParents = false;

        public SIMSParents()
            : base()
        {
        }

        /// <summary>
        /// Like the parameterless constructor, this still runs the base constructor first, because
        /// C# inserts that call implicitly.
        /// </summary>
        public SIMSParents(bool preParents)
        {
            this.preParents = preParents;
        }

        public override void RunLive()
        {
            WriteConsoleStart();
       
            #region HACK TO UPDATE MAIN DATE

            // The report's parameter file, the one RunReport passes (PARAMS_<report>.xml in the install
            // folder), is rewritten with the current time so that the report runs as of now.
            string paramsFile = WelsaNo.Application.Get().GetInstallationPath(WelsaNo.Applications.SIMSExtractor) + "PARAMS_" + (preParents ? "DtPreParents" : groupTable.TableName) + ".xml";
            XmlDocument paramsDoc = new XmlDocument();
            // Load and Save sit outside any try, so a missing or unreadable file leaves RunLive
            // before any row is read.
            paramsDoc.Load(paramsFile);

            // Expects the path ReportParameters/Parameter/Values/Date and looks only at the first
            // Parameter element; SelectSingleNode returns null on a missing step, and the next
            // call then throws a NullReferenceException.
            XmlNode dateNode = paramsDoc.SelectSingleNode("ReportParameters")
                .SelectSingleNode("Parameter")
                .SelectSingleNode("Values")
                .SelectSingleNode("Date");

            // The "s" format is the sortable yyyy-MM-ddTHH:mm:ss pattern, with no time zone.
            dateNode.InnerXml = DateTime.Now.ToString("s");

            paramsDoc.Save(paramsFile);
            #endregion

            string parentID = string.Empty;

            List<string[]> resultSet = new List<string[]>();

            if (preParents)
            {
                WriteToLog("Retrieving Pre Admin Parents");
                // The second argument true is passed to both report reads here and in RunTest,
                // while RunDebug uses the one-argument form.
                resultSet = Global.Get().PopulateFromReport("DtPreParents", true);
            }
            else
            {
                WriteToLog("Retrieving Parents");
                resultSet = Global.Get().PopulateFromReport(groupTable.TableName, true);
            }

            #region PARENTS
            bool validRow;
            string addressId, parentContactID, houseNumber, houseName, postCode, title;
            // Column map: 0 pupil id, 1 parent id, 2 contact id, 3 to 5 relationship,
            // responsibility and court order, 6 to 8 title, surname and forename, 9 to 13 contact
            // details, 14 address id, 15 to 23 address fields.
            foreach (string[] arrRow in resultSet)
            {
                try
                {
                    // Only rows whose pupil is in the extracted pupil list are written; int.Parse
                    // throws on a non-numeric pupil id.
                    validRow = false;
                    foreach (LanvaRa.Contacts.Pupil p in Global.Get().PupilsList)
                    {
                        if (p.ID == int.Parse(arrRow[0]))
                        {
                            validRow = true;
                            break;
                        }
                    }

                    if (validRow)
                    {
                        addressId = string.Empty;
                        // An empty address column leaves addressId empty, and that empty reference
                        // is still looked up and stored in AddressList below like any other.
                        if (arrRow[14].Length > 0)
                        {
                           addressId = WelsaNo.School.Get().SchoolReference() + arrRow[14];
                        }

                        parentContactID = string.Empty;
                        if (MISExtractor.Global.Get().Merge)
                        {
                            // In merge mode the student id is the merge id that SIMSPupils stored
                            // for this pupil.
                            parentID = Global.Get().PupilMergeIds[arrRow[0]].ToString();
                                                       
                            // House name and post code lose their spaces here, and the joined
                            // string is stripped of spaces again below, so every part ends up
                            // without spaces.
                            houseNumber = arrRow[16];
                            houseName = arrRow[17].Replace(" ", "");
                            postCode = arrRow[23].Replace(" ", "");
							
                            title = arrRow[6];
                            // Apostrophes are removed only from the names, not from the title,
                            // house fields or post code.
                            string memberFirstName = arrRow[8].Replace("'", "");
                            memberFirstName = memberFirstName.Replace(" ", "");
                            string memberLastName = arrRow[7].Replace("'", "");
                            memberLastName = memberLastName.Replace(" ", "");
                            // The merge contact id joins title, column 16, column 17, column
                            // 23 and the cleaned names, for example "Mr" + "12" + "0123" + "AB1" +
                            // "Jo" + "Smith" gives "Mr120123AB1JoSmith" before base64 encoding.
                            parentContactID = title + houseNumber + houseName + postCode + memberFirstName + memberLastName;
                            parentContactID = parentContactID.Replace(" ", "");
                            // base64 encode
                            parentContactID = Encryptor.Get().Base64(parentContactID);

                            // ParentMergeIds is keyed by the report's contact id in column 2; if
                            // the same contact appears again for another pupil, the first id
                            // computed for it is kept.
                            if (!Global.Get().ParentMergeIds.ContainsKey(arrRow[2]))
                            {
                                Global.Get().ParentMergeIds.Add(arrRow[2], parentContactID);
                            }
                        }
                        else
                        {
                            // Outside merge mode both ids are the school reference plus the report
                            // id, and ParentMergeIds is left untouched.
                            parentID = WelsaNo.School.Get().SchoolReference() + arrRow[0];
                            parentContactID = WelsaNo.School.Get().SchoolReference() + arrRow[2];
                        }
                        DataRow nRow = groupTable.NewRow();
                        nRow["StudentID"] = parentID;
                        nRow["ID"] = WelsaNo.School.Get().SchoolReference() + arrRow[1];
                        nRow["ContactID"] = parentContactID;
                        nRow["Relationship"] = arrRow[3];
                        nRow["Responsibility"] = arrRow[4];
                        nRow["CourtOrder"] = arrRow[5];
                        nRow["Title"] = arrRow[6];
                        nRow["Surname"] = arrRow[7];
                        nRow["Forename"] = arrRow[8];

                        // Each optional contact field is filled only when its retrieve flag is
                        // set; otherwise that column stays unset in the row.
                        if (MISExtractor.Global.Get().RetrieveParentsHomeEmail)
                        {
                            nRow["HomeEmail"] = arrRow[9];
                        }
                        if (MISExtractor.Global.Get().RetrieveParentsWorkEmail)
                        {
                            nRow["WorkEmail"] = arrRow[10];
                        }
                        if (MISExtractor.Global.Get().RetrieveParentsHomeTel)
                        {
                            nRow["HomeTel"] = arrRow[11];
                        }
                        if (MISExtractor.Global.Get().RetrieveParentsMainTel)
                        {
                            nRow["MainTel"] = arrRow[12];
                        }
                        if (MISExtractor.Global.Get().RetrieveParentsMobile)
                        {
                            nRow["MobileNo"] = arrRow[13];
                        }
                        
                        nRow["AddressId"] = addressId;

                        #region ADDRESSES NEW
                        // Linear search of AddressList by reference. The first row for an address
                        // supplies all its fields, and later rows with the same reference add
                        // nothing, even if their address text differs.
                        bool newAddress = true;
                        foreach (Address ad in Global.Get().AddressList)
                        {
                            if (ad.Reference == addressId)
                            {
                                newAddress = false;
                                break;
                            }
                        }

                        if (newAddress)
                        {
                            Address address = new Address();
                            address.Reference = addressId;
                            address.Apartment = arrRow[15];
                            address.HouseNumber = arrRow[16];
                            address.HouseName = arrRow[17];
                            address.Street = arrRow[18];
                            address.District = arrRow[19];
                            address.Town = arrRow[20];
                            address.County = arrRow[21];
                            address.Country = arrRow[22];
                            address.PostCode = arrRow[23];
                            Global.Get().AddressList.Add(address);
                        }
                        #endregion  
                        
                        WriteRowToXML(nRow);
                    }
                }
                catch (Exception e)
                {
                    // Per-row catch: a bad pupil id, a short row or any other error logs and skips
                    // only this row. ExtractFailed is not called, so the group still finishes
                    // normally.
                    WriteToLog(e);
                }
            }
            #endregion

            WriteConsoleEnd();
        }

        /// <summary>
        /// Reads the same report as RunLive, without rewriting the parameter file, and counts the
        /// rows whose pupil id matches a pupil in PupilsList.
        /// </summary>
        public override int RunTest()
        {
            int total = 0;
            List<string[]> resultSet = new List<string[]>();

            if (preParents)
            {
                resultSet = Global.Get().PopulateFromReport("DtPreParents", true);
            }
            else
            {
                resultSet = Global.Get().PopulateFromReport(groupTable.TableName, true);
            }

            Global.Get().RunReportTest(columnsCount, resultSet, simsPermissions);
            bool validRow;
            string addressId;
            bool newAddress;

            foreach (string[] arrRow in resultSet)
            {
                try
                {
                    validRow = false;
                    foreach (LanvaRa.Contacts.Pupil p in Global.Get().PupilsList)
                    {
                        addressId = arrRow[15];

                        if (p.ID == int.Parse(arrRow[0]))
                        {
                            validRow = true;
                            break;
                        }

                        #region ADDRESSES NEW
                        newAddress = true;
                        foreach (Address ad in Global.Get().AddressList)
                        {
                            if (ad.Reference == addressId)
                            {
                                newAddress = false;
                                break;
                            }
                        }

                        if (newAddress)
                        {
                            Address address = new Address();
                            address.Reference = addressId;

                            Global.Get().AddressList.Add(address);
                        }
                        #endregion
                    }

                    if (validRow)
                    {
                        total++;
                    }
                }
                catch (Exception ex)
                {
                    WriteToLog(ex);
                }
            }

            return total;
        }

        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Parents: Report");
            int total = 0;
            try
            {
                // Unlike the live run, this always reads the main parents report, whatever
                // preParents is set to.
                List<string[]> resultSet = Global.Get().PopulateFromReport(groupTable.TableName);
                // The count written is the number of rows matching a pupil; if reading the report
                // fails, the error is written and the total stays 0.
                Global.Get().RunReportTest(columnsCount, resultSet, simsPermissions);
                bool validRow;
                string addressId;
                bool newAddress;
                foreach (string[] arrRow in resultSet)
                {
                    try
                    {
                        validRow = false;
                        foreach (LanvaRa.Contacts.Pupil p in Global.Get().PupilsList)
                        {
                            addressId = arrRow[15];

                            if (p.ID == int.Parse(arrRow[0]))
                            {
                                validRow = true;
                                break;
                            }

                            #region ADDRESSES NEW
                            newAddress = true;
                            foreach (Address ad in Global.Get().AddressList)
                            {
                                if (ad.Reference == addressId)
                                {
                                    newAddress = false;
                                    break;
                                }
                            }

                            if (newAddress)
                            {
                                Address address = new Address();
                                address.Reference = addressId;

                                Global.Get().AddressList.Add(address);
                            }
                            #endregion
                        }

                        if (validRow)
                        {
                            total++;
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex);
                        continue;
                    }
                }
            }
            catch (Exception e)
            {
                WriteToDebug("ERROR::" + e.Message);
            }
            WriteToDebug("Total: " + total);
        }

        protected override void PreRequirements(string[] args)
        {
            
        }

        protected override void PostRequirements(string[] args)
        {
          
        }
    }
}
