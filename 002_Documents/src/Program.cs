/*
 * Runs one documents extract: truncates both log files, builds an Extract, reads the command-line
 * arguments and checks the server's parental engagement licence before exporting anything. It then
 * walks each student for the chosen year, looks up their FDP user and, for each requested document
 * type, fetches the student's documents, wraps each in an FDP.Document and hands it to
 * Extract.Import. Errors are caught per document and per student, so one failure skips only that
 * document or student.
 */
using System;
using System.IO;
using System.Collections.Generic;

using MISExtractor;
using LanvaRa.Documents;

using FDP.Users;
using FDP.OAuth;
using FDP.Documents;

using com=Microsoft.Office.Interop.Word;

namespace Documents
{
    class Program
    {
        /// <summary>
        /// Static so the ProcessExit handler can reach it; it stays null until the constructor
        /// returns, so an exit from inside the constructor skips Close.
        /// </summary>
        public static Extract extract;

        static void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            if (extract != null) extract.Close();
        }

        static void Main(string[] args)
        {
            // Registered first so that Close also runs when Environment.Exit is called later, for
            // example on a missing licence.
            AppDomain.CurrentDomain.ProcessExit += new EventHandler(CurrentDomain_ProcessExit);

            // Opening without append truncates documents.log; this must come before new Extract(),
            // whose constructor already appends log lines.
            using (StreamWriter sw = new StreamWriter("documents.log"))
                sw.WriteLine("New Documents Extract: " + DateTime.Now.ToShortDateString());

            // The error log is truncated the same way, since Extract only ever appends to it.
            TextWriter ewriter = new StreamWriter("documents_errors.log");
            ewriter.WriteLine("New Documents Extract: " + DateTime.Now.ToShortDateString());
            ewriter.Close();

            extract = new Extract();
            extract.Log("Reading Arguments");
            extract.ReadArgs(args);


            // Checked after ReadArgs, so Word is already running and SIMS is logged in; on failure
            // the process exits with code 1 and the ProcessExit handler closes Word.
            if (!WelsaNo.FrogServer.Get().ValidateParentalEngagement(Global.Get().FrogServer))
            {
                extract.Log("No PEP License");
                extract.LogError("Invalid PEP License");
                Environment.Exit(1);
            }

            Console.WriteLine("Extracting Students from SIMS");
            IList<LanvaRa.Student> students =
                LanvaRa.F.Students().GetByYear(extract.Year);

            Console.WriteLine("Total students = " + students.Count);
            foreach (LanvaRa.Student student in students)
            {
                try
                {
                    // If the user lookup throws, the outer catch logs it and all of this student's
                    // documents are skipped.
                    FDP.User user = extract.GetFDPUser(student);
                    extract.Log("### " + student.Forename + " " + student.Surname);
                    foreach (LanvaRa.Documents.Type type in extract.DocumentTypes)
                    {
                        extract.Log("* " + type.Name);
                        // Documents are selected by student and type and also by the DocumentsFrom
                        // and ExtractEmptyDocumentStatus config values.
                        IList<LanvaRa.Document> documents = LanvaRa.F.Documents().Populate(student, type, Global.Get().DocumentsFrom, Global.Get().ExtractEmptyDocumentStatus);

                        foreach (LanvaRa.Document document in documents)
                        {
                            extract.Log("| " + document.FileName);
                            FDP.Document fdpDocument = BuildFDPDocument(document, type, user);
                            // A failure here is logged with the file name as extra info, and the
                            // loop goes on to the next document.
                            try
                            {
                                extract.Import(fdpDocument, document);
                            }
                            catch (DocumentCachedExcpetion)
                            {
                                extract.Log("---- Document Cached");
                            }
                            catch (FDP.FDPException ex)
                            {
                                extract.LogError(ex,document.FileName);
                            }
                            catch (Exception ex)
                            {
                                extract.LogError(ex,document.FileName);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    extract.LogError(ex);
                }
            }

            extract.Close();
        }

        /// <summary>
        /// ExternalId is the SIMS document id as text, and the category is named after the document
        /// type.
        /// </summary>
        public static FDP.Document BuildFDPDocument(LanvaRa.Document document,
                LanvaRa.Documents.Type documentType,
                FDP.User fdpUser)
        {
            FDP.Document fdpDocument = new FDP.Document();
            fdpDocument.ExternalId = document.Id.ToString();
            fdpDocument.Name = document.FileName;
            fdpDocument.CategoryName = documentType.Name;
            fdpDocument.User = fdpUser;
            fdpDocument.Description = document.Description;
            fdpDocument.LastModified = document.LastModified;
            fdpDocument.FileType = document.FileType;
            return fdpDocument;
        }
    }
}
