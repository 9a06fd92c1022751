/*
 * Exports students' documents to the FDP server, using a Microsoft Word automation instance to
 * convert non-PDF files to PDF first. The constructor starts and version-checks Word, reads
 * config.xml, logs into SIMS, settles the LEA and school codes, and builds two OAuth-signed server
 * clients. ReadArgs must run next to set the year and the list of document types. Import routes
 * each document by MIME type to ImportPDF, which saves it to a tmp folder, converts it if needed,
 * uploads the PDF, then closes the Word document, restarts Word and deletes the temp files.
 */
using System;
using System.IO;
using System.Net;
using FDP;
using FDP.Documents;
using FDP.Users;
using FDP.OAuth;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LanroMex.Fdp;
using MISExtractor;

using com=Microsoft.Office.Interop.Word;

namespace Documents
{
    /// <summary>
    /// Exception type that Program catches separately, logging the document as cached rather than
    /// writing it to the error log.
    /// </summary>
    class DocumentCachedExcpetion : Exception
    {
        public DocumentCachedExcpetion() : base("Document is cached") { }
    }

    class Extract
    {
        /// <summary>
        /// Both codes are resolved in the constructor, from config when set and otherwise from the
        /// school record, and are joined into the external id built by GetFDPUser.
        /// </summary>
        private string lea_code = string.Empty;
        private string school_code = string.Empty;
        /// <summary>
        /// Passed unchanged to the student lookup in Program, and stays "all" unless -year is
        /// given.
        /// </summary>
        private string year = "all";

        private LanroMex.Fdp.Server api_server;
        private FDP.OAuth.Consumer consumer;
        private FDP.OAuth.AccessToken accessToken;
        private FDP.Server fdpServer;
        /// <summary>
        /// The Word instance and the document currently open in it; doc is non-null only while
        /// ImportPDF is converting, and the finally block there uses that to decide whether to
        /// close it and restart Word.
        /// </summary>
        private com.Application msword;
        private com.Document doc;

        /// <summary>
        /// Filled by ReadArgs from the -dtypes ids; Program iterates only these types, so a run
        /// without -dtypes exports no documents.
        /// </summary>
        private List<LanvaRa.Documents.Type> documentTypes = new List<LanvaRa.Documents.Type>();
        private bool debug = false;
        private bool ignore_cache = false;
        public string Year
        {
            get { return year; }
        }
        public List<LanvaRa.Documents.Type> DocumentTypes
        {
            get { return documentTypes; }
        }

        public Extract()
        {
            Log("Starting Documents Extract");

            // Word is started and checked before any config or login work, so a missing or too-old
            // Word ends the process with exit code 1 before SIMS is touched.
            this.PopulateMSWord();
            this.ValidateMSWord();

            Log("Reading Config");
            Global.Get().ReadBasicConfig(WelsaNo.Application.Get().GetInstallationPath(WelsaNo.Applications.SIMSExtractor), "config.xml");

            Log("Logging into SIMS");
            SIMSExtractorLibrary.Global.Get().Login();

            Log("Validating LEA Code");
            // Any non-empty config value wins; an empty one means the code is taken from the
            // school record.
            if (Global.Get().LEACode != string.Empty)
            {
                lea_code = Global.Get().LEACode;
            }
            else
            {
                lea_code = WelsaNo.School.Get().LEACode.ToString();
            }
            Log("LEA Code:" + lea_code);

            Log("Validating School Code");
            if(Global.Get().SchoolCode != string.Empty)
            {
                school_code = Global.Get().SchoolCode;
            }
            else
            {
                school_code = WelsaNo.School.Get().SchoolCode.ToString();
            }
            Log("School Code:" + school_code);

            Log("Creating OAUTH Consumer");
            // Two matching consumer and token pairs are built: the FDP ones for fdpServer, the
            // LanroMex ones for api_server, which ImportNew receives.
            this.consumer = new Consumer("OAUTH_CONSUMER_KEY", "OAUTH_CONSUMER_SECRET");
            LanroMex.OAuth.OAuth1.Consumer api_consumer = new LanroMex.OAuth.OAuth1.Consumer("OAUTH_CONSUMER_KEY", "OAUTH_CONSUMER_SECRET");
            
            Log("Creating OAUTH Access Token");
            // Both token objects are built from the same public and private key pair held in the
            // config.
            this.accessToken = new AccessToken(Global.Get().OAuthPublicKey, Global.Get().OAuthPrivateKey);
            LanroMex.OAuth.OAuth1.AccessToken api_accessToken = new LanroMex.OAuth.OAuth1.AccessToken(Global.Get().OAuthPublicKey, Global.Get().OAuthPrivateKey);

            Log("Connecting to Frog Server");
            this.fdpServer = new FDP.Server(Global.Get().FrogServer, this.consumer, this.accessToken);
            this.api_server = new LanroMex.Fdp.Server("https://" + Global.Get().FrogServer, new WebProxy(), api_consumer, api_accessToken);
        }

        /// <summary>
        /// Can be called repeatedly: after quitting, the COM reference is released and the field
        /// cleared, so a later call sees null and does nothing. PopulateMSWord and Close both rely
        /// on this.
        /// </summary>
        public void QuitMSWord()
        {
            if (msword != null)
            {
                msword.Quit();
                if (msword != null && System.Runtime.InteropServices.Marshal.IsComObject(msword)) System.Runtime.InteropServices.Marshal.ReleaseComObject(msword);
                msword = null;
            }
        }

        private void PopulateMSWord()
        {
            try
            {
                // Any existing instance is quit first, so calling this between documents gives a
                // fresh Word; if Word cannot be started the process exits with code 1.
                QuitMSWord();
                msword = new com.Application();
            }
            catch (Exception ex)
            {
                LogError(ex, "1");
                System.Environment.Exit(1);
            }
        }

        private void ValidateMSWord()
        {
            Log("Checking for MS Word");
            try
            {
                Log("MS Version: " + msword.Version);
                decimal version = 0;
                // A Version such as "12.0" parses to 12 and passes, while "11.0" gives 11 and is
                // rejected. If parsing fails, version stays 0, which is also below 12 and
                // rejected.
                decimal.TryParse(msword.Version, out version);
                if (version < 12m)
                {
                    QuitMSWord();
                    // Thrown only to reach the catch below, which logs it and exits with code 1.
                    throw new Exception("MS Word must be 2007 or higher.");
                }
            }
            catch (Exception ex)
            {
                LogError(ex,"1");
                System.Environment.Exit(1);
            }
        }

        public void ReadArgs(string[] args)
        {
            string[] arg_dtypes = new string[0];
            // Flags are matched case-insensitively; a flag that takes a value consumes the next
            // argument by advancing i, and unknown arguments are ignored.
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i].ToLower())
                {
                    case "-year":
                        year = args[i + 1];
                        Log("-year: " + year);
                        i++;
                        break;
                    case "-dtypes":
                        // Ids are separated by semicolons, so "3;7" gives two entries.
                        arg_dtypes = args[i + 1].Split(';');
                        Log("-dtypes: " + args[i + 1]);
                        i++;
                        break;
                    case "-ic":
                        ignore_cache = true;
                        Log("-ic: ignorecache");
                        break;
                    case "-debug":
                        Log("-debug");
                        debug = true;
                        break;
                }
            }
            ignore_cache = true;
               

           // Each entry must parse as an integer and resolve to a type; an entry that throws
           // during parsing or lookup is skipped silently, so "3;x;7" yields types 3 and 7.
           foreach (string dtype in arg_dtypes)
           {
               try
               {
                   int id = int.Parse(dtype);
                   LanvaRa.Documents.Type foundtype = LanvaRa.F.Documents().Types().GetById(id);
                   documentTypes.Add(foundtype);
               }
               catch
               {
               }
           }
        }

        public FDP.User GetFDPUser(LanvaRa.Student student)
        {
            // The external id has the form s<LEA>/<school>/<student id>; for example, LEA 123,
            // school 4567 and student 89 give "s123/4567/89".
            return fdpServer.Users().GetByExternalId("s" + lea_code + "/" + school_code + "/" + student.Id);
        }

        public void Import(FDP.Document fdpDocument,
                LanvaRa.Document document)
        {
            // XML, Word and PDF MIME types all go to ImportPDF, where the non-PDF ones are
            // converted first. Other types are only logged and raise no exception, so Program
            // moves on without recording an error.
            switch (document.FileType)
            {
                case "text/xml":
                case "application/xml":
                case "application/x-xml":
                case "application/msword":
                case "application/pdf":
                case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
                    ImportPDF(fdpDocument, document);
                    break;
                default:
                    Log("File Type '" + document.FileType + "' not supported.");
                    break;
            }
        }

        private void ImportPDF(FDP.Document fdpDocument,
                LanvaRa.Document document)
        {

            // Characters other than letters, digits, dot, space and hyphen are stripped from the
            // stored name, so "Report (v2)_final.docx" becomes "Report v2final.docx", and its PDF
            // target is "Report v2final.pdf" in the tmp folder.
            Regex rgx  = new Regex("[^a-zA-Z0-9. -]");
            string tempPath = WelsaNo.Application.Get().GetInstallationPath(WelsaNo.Applications.SIMSExtractor) + @"tmp\";
            string tempFileName = tempPath + rgx.Replace(document.StoredFileName,"");
            string tempPdfFileName = tempPath + Path.GetFileNameWithoutExtension(tempFileName) + ".pdf";

            Console.WriteLine("Import Check Start");
            // Runs before the file is fetched or converted, and is given the PDF path that the
            // upload will use.
            fdpServer.Documents().ImportCheck(fdpDocument, tempPdfFileName);
          
            Console.WriteLine("Import Check Finished");

            //create a temp dir if it does not exist
            if (!Directory.Exists(WelsaNo.Application.Get().GetInstallationPath(WelsaNo.Applications.SIMSExtractor) + @"tmp\"))
            {
                Directory.CreateDirectory(WelsaNo.Application.Get().GetInstallationPath(WelsaNo.Applications.SIMSExtractor) + @"tmp\");
            }
            // Writes the document into the tmp folder; the conversion below opens tempFileName
            // from this same folder.
            LanvaRa.F.Documents().Save(document,tempPath);
               
            try
            {
                // For a stored name ending in .pdf, tempPdfFileName equals tempFileName, so the
                // saved file is uploaded directly without Word.
                if (document.FileType !="application/pdf")
                {
                    //need to convert to PDF       
                    
                    Log("Converting to PDF");            
                    // The document is held in the field rather than in a local so the finally
                    // block can still close it if the export throws.
                    doc = msword.Documents.Open(tempFileName);
       
                    //New Mechanism for converting document to pdf
                    doc.ExportAsFixedFormat(OutputFileName: tempPdfFileName, 
                                                ExportFormat: com.WdExportFormat.wdExportFormatPDF, 
                                                OpenAfterExport: false,
                                                OptimizeFor: com.WdExportOptimizeFor.wdExportOptimizeForPrint, 
                                                Range: com.WdExportRange.wdExportAllDocument,
                                                From: 1, 
                                                To: 1,
                                                Item: com.WdExportItem.wdExportDocumentContent,
                                                IncludeDocProps: false, 
                                                KeepIRM: true,
                                                CreateBookmarks: com.WdExportCreateBookmarks.wdExportCreateNoBookmarks,
                                                DocStructureTags: true, 
                                                BitmapMissingFonts: true,
                                                UseISO19005_1: false);
                       
                    //are we sure that doc isexported correctly?
                    if(!File.Exists(tempPdfFileName))
                    {
                        throw new Exception("File Conversion to PDF Failed");
                    }
                    Log("Converted");     
                }
                
                // Reached for both converted and native PDFs; a zero-length file stops the upload,
                // and a missing file makes Length throw FileNotFoundException, which the catch
                // below rethrows as well.
                FileInfo file = new FileInfo(tempPdfFileName);
                if (file.Length == 0)
                {
                    throw new Exception("File is empty");
                }

                Log("Importing File");                
                // The upload name is the sanitised base name plus .pdf, and the LanroMex client is
                // passed along with the FDP call.
                fdpServer.Documents().ImportNew(fdpDocument, tempPdfFileName, Path.GetFileNameWithoutExtension(tempFileName)+".pdf",api_server);

                Log("---- Imported");
            }
            catch (Exception ex)
            {
                // Logged here as progress, then rethrown so Program records it in the error log
                // for this document (after the cleanup below).
                Log("ERROR1: " + ex.Message);
                throw;
            }
            finally
            {
                try
                {
                    // Word is restarted after each converted document but not after a native PDF,
                    // so each conversion starts with a fresh instance; if the restart fails,
                    // PopulateMSWord exits the process.
                    if (doc != null)
                    {
                        Log("Closing DOC");
                        doc.Close(); 
                        doc = null;
                        Log("Populating MSWord");
                        PopulateMSWord();
                    }
                    Log("GC Collect...");
                    System.GC.Collect();
                    Log("Complete");
                }
                catch (Exception ex)
                {
                    Log("ERROR6: " + ex.Message);
                }
                
                //remove the temp file if it was created
                if (File.Exists(tempFileName))
                {
                    // Both temp files are deleted whether the import succeeded or threw; for a
                    // native PDF the two paths can name the same file, which is why each deletion
                    // checks that the file exists.
                    File.Delete(tempFileName);
                }
                //remove the temp pdf file if it was created
                if (File.Exists(tempPdfFileName))
                {
                    File.Delete(tempPdfFileName);
                }
            }
            
        }

        /// <summary>
        /// Uploads the document bytes from memory with its MIME type and the config's SSL setting,
        /// with no PDF conversion or temp file.
        /// </summary>
        private void ImportFileStream(FDP.Document fdpDocument,
                LanvaRa.Document document)
        {      
            fdpServer.Documents().ImportCheck(fdpDocument);
            byte[] file = LanvaRa.F.Documents().Read(document);
            using (var stream = new MemoryStream())
            {
                stream.Write(file, 0, file.Length);
                fdpServer.Documents().Import(fdpDocument, stream, document.FileType, Global.Get().UseSSL);
            }
        }

        /// <summary>
        /// Can run twice, at the end of Main and again from the ProcessExit handler; the null check
        /// in QuitMSWord makes the second quit do nothing. Failures are logged or swallowed so the
        /// final Finished line is still written.
        /// </summary>
        public void Close()
        {
            try
            {
                this.QuitMSWord();
            }
            catch(Exception ex){
                this.LogError(ex,"Finishing Documents Extract");

            }

            try
            {
                string tempPath = WelsaNo.Application.Get().GetInstallationPath(WelsaNo.Applications.SIMSExtractor) + @"tmp\";
                if (Directory.Exists(tempPath))
                {
                    // Without the recursive flag, Directory.Delete removes only an empty folder;
                    // otherwise it throws, the exception is swallowed below and the folder stays.
                    Directory.Delete(tempPath);
                }
            }
            catch { }
            
            Log("Finished");
        }

        /// <summary>
        /// Opens documents.log in append mode for each message, relative to the working directory,
        /// so each line is on disk as soon as this returns.
        /// </summary>
        public void Log(string message)
        {
            Console.WriteLine(message);
            using (TextWriter writer = new StreamWriter("documents.log", true))
            {
                writer.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + ": " + message);
            }
        }

        public void LogError(Exception ex)
        {
            this.LogError(ex, "");
        }

        /// <summary>
        /// Records a plain message in both logs: with an ERROR2 prefix in documents.log, and
        /// timestamped in documents_errors.log.
        /// </summary>
        public void LogError(string message)
        {
            this.Log("ERROR2: " + message);
            using (TextWriter writer = new StreamWriter("documents_errors.log", true))
            {
                writer.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + ": " + message);
            }
        }

        public void LogError(Exception ex, string message)
        {
            // An exception with exactly this message is reported as up to date in documents.log
            // only and never reaches the error log.
            if (ex.Message != "Current local copy is newer than replacement")
            {
                this.Log("ERROR3: " + ex.Message);
                if (!string.IsNullOrEmpty(message)) this.Log("ERROR4: " + message);
                using (TextWriter writer = new StreamWriter("documents_errors.log", true))
                {
                    // The error log gets a timestamped message line, then the message again, the
                    // stack trace, the source and any extra info, such as the document file name
                    // passed by Program.
                    writer.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + ": " + ex.Message);
                    writer.WriteLine(ex.Message);
                    writer.WriteLine(ex.StackTrace);
                    writer.WriteLine(ex.Source);
                    if (!String.IsNullOrEmpty(message))
                    {
                        writer.WriteLine("Extra Info: " + message);
                    }
                }
            }
            else this.Log("File Upto Date");
            
        }
    }

}
