/*
 * Sends an XML extract to the target server in numbered parts over HTTP POST. FileInput or
 * StringInput loads the text and Target sets the host. ThrowData then counts the parts, builds a
 * key header from the whole text and loops over the parts, posting each one URL-encoded through
 * ThrowDataPart. The server's XML reply decides whether to advance, jump to a requested part,
 * repeat or stop. Progress lives in shared fields, so the calls must run in that order on one
 * instance, and Success after ThrowData reflects the outcome of the last part handled.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Net;
using System.Security.Cryptography;

namespace MISExtractor
{
	/// <summary>
	/// Xml Data Throwing class.
	/// </summary>
    internal class MISAttendanceThrower
    {
        /// <summary>
        /// Text to send: the whole text until ThrowData starts, then the current part, which
        /// ThrowDataPart overwrites with the full form body.
        /// </summary>
        private string _Data;
        /// <summary>
        /// Holds the whole text during ThrowData so each part can be cut from it.
        /// </summary>
        private string _TempData;
        /// <summary>
        /// Part header for the part being sent, e.g. PART=2a3&amp; for part 2 of 3.
        /// </summary>
        private string _PartHeaders;
        /// <summary>
        /// The throwno, eid and r fields set by GenerateDataKey and sent ahead of every part.
        /// </summary>
        private string _EncryptionHeaders;
        private string _TargetServer;
        private string _Filename;
        /// <summary>
        /// One-based number of the next part to send; only ThrowDataPart moves it, and -1 ends the
        /// loop in ThrowData.
        /// </summary>
        private int _NextChunk = 1;
        /// <summary>
        /// Part size in characters of the raw text, measured before URL encoding.
        /// </summary>
        private int _ChunkLength;
        private int _NumChunks;
        /// <summary>
        /// Starts true and is overwritten by each part's outcome and by any load or send error.
        /// </summary>
        private bool _Success = true;
        private bool _SSL;
		private bool _Debug;
		
		/// <summary>
		/// Gets whether or not the throw was sucessful.
		/// </summary>
		public bool Success
		{
			get
			{
				return _Success;
			}
		}

		/// <summary>
		/// Gets or Sets whether or not the throw should debug.
		/// </summary>
		public bool Debug
		{
			get
			{
				return _Debug;
			}
			set
			{
				_Debug = value;
			}
		}        
        
		/// <summary>
		/// Default construction.. Uses no SSL.
		/// </summary>
		public MISAttendanceThrower()
		{
			_ChunkLength = 96000;
			_PartHeaders = string.Empty;
			_EncryptionHeaders = string.Empty;
			_SSL = false;
		}
		
		/// <summary>
		/// Uses SSL if set to true.
		/// </summary>
		/// <param name="pSSL">The SSL flag.</param>
		public MISAttendanceThrower(bool pSSL)
			: this()
		{
			_SSL = pSSL;
		}

		/// <summary>
		/// Inputs the file for throwing.
		/// </summary>
		/// <param name="pFilename">The name of the file to throw.</param>
		public void FileInput(string pFilename)
		{
			Global.Get().WriteToLog("Getting File: " + pFilename);
			_Filename = pFilename;

            // Reads the whole file into memory as one string; if opening or reading throws, the
            // error is logged, Success becomes false and _Data keeps its earlier value.
            try
            {
                Global.Get().WriteToLog("Opening File Stream...");
                StreamReader fStream = File.OpenText(_Filename);
                Global.Get().WriteToLog("File Stream Opened.");
                Global.Get().WriteToLog("Reading file...");
                _Data = fStream.ReadToEnd();
                Global.Get().WriteToLog("File Read.");
                Global.Get().WriteToLog("Closing File Stream...");
                fStream.Close();
                Global.Get().WriteToLog("Disposing of File Stream.");
                fStream.Dispose();
            }
            catch (Exception sysError)
            {
                Global.Get().WriteToLog(sysError);
                _Success = false;
            }
		}

		/// <summary>
		/// Sets the target server to throw to.
		/// </summary>
		/// <param name="pDataIn">Siap, DNS or IP address.</param>
		public void Target(string pDataIn)
		{
			_TargetServer = pDataIn;
		}

		/// <summary>
		/// Sets the Data Input as a string to throw.
		/// </summary>
		/// <param name="pDataIn"></param>
		public void StringInput(string pDataIn)
		{
			// Replaces any loaded text; use this instead of FileInput when the data is already in
			// memory.
			_Data = pDataIn;
			
		}
		
        /// <summary>
        /// Calculates the number of chunks the file has to be throw in.
        /// </summary>
        public void GetNumChunks()
        {
            // Ceiling division: 200000 characters with parts of 96000 give 2 whole parts plus a
            // remainder of 8000, so 3 parts; empty data gives 0 parts and nothing is sent.
            _NumChunks = _Data.Length / _ChunkLength;
            if ( _Data.Length % _ChunkLength > 0 )
            {
                _NumChunks++;
            }
        }

        /// <summary>
        /// Generates a weakly secure hashed key from the data and the current date.
        /// </summary>
        /// <returns>Md5 hash key as a hex string.</returns>
		public string GenerateDataKey()
		{
			DateTime dt = System.DateTime.Now;
			string tmp;
			
			// Day and month are zero-padded, so 5 March gives 05-03 followed by the year.
			string sday =  dt.Day.ToString();
			string smonth =  dt.Month.ToString();
			
			if ( sday.Length < 2 ) { sday = "0" + sday; }
			if ( smonth.Length < 2 ) { smonth = "0" + smonth; }
			
			System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
			// The hashed text is a fixed prefix, the data, its length in characters and the local
			// date, so the key changes with both the content and the day it is sent.
			byte[] originalBytes = encoder.GetBytes("42" + _Data + _Data.Length + sday + "-" + smonth + "-" + dt.Year.ToString());
        
            MD5 md5 = new MD5CryptoServiceProvider();
			
            byte[] datakey = md5.ComputeHash(originalBytes);
            
            StringBuilder strKeyBuild = new StringBuilder();

            for (int i = 0; i < datakey.Length; i++)
            {
                // Each byte becomes two upper-case hex digits, 0x0A giving 0A, so the key is
                // always 32 characters.
                tmp = datakey[i].ToString("X");
                if (tmp.Length < 2)
                {
                    tmp = "0" + tmp;
                }

                strKeyBuild.Append(tmp);
            }

			// Besides returning the key, this sets the headers ThrowDataPart puts before every
			// part, e.g. throwno=2&eid=7&r=<key>&.
			_EncryptionHeaders = "throwno=" + Global.Get().ThrowNo.ToString() + "&eid=" + Global.Get().ExtractId.ToString() + "&r=" + strKeyBuild.ToString() + "&";
			
            return strKeyBuild.ToString();
            
		}

        /// <summary>
        /// Cleans the data of any potential depracation.
        /// </summary>
		public void CleanData()
		{
            // Encoding runs per part after splitting, so a part's encoded length can exceed
            // _ChunkLength and no escape sequence is cut between parts.
            _Data = WebUtility.UrlEncode(_Data);
		}

		/// <summary>
		/// Split the data into parts and throws it to the target server.
		/// </summary>
		public void ThrowData()
		{
            try
            {
                Global.Get().WriteToLog("Throwing Data to Frog Server.");
                Global.Get().WriteToLog("Cleaning Data...");
                Global.Get().WriteToLog("Data Cleaned.");
                Global.Get().WriteToLog("Calculating number of required parts...");
				// The count and key come from the whole text, so they must be computed before
				// _Data is replaced by single parts.
				this.GetNumChunks();
                Global.Get().WriteToLog("Number of required parts: " + _NumChunks.ToString() + ".");
                Global.Get().WriteToLog("Generating Key...");

				int start;
				string key = GenerateDataKey();
                Global.Get().WriteToLog("Key Generated: " + key.Substring(0, 6) + "**********");
                
				// The full text is set aside because _Data is reused for each part.
				_TempData = _Data;

                // Repeats until every part is acknowledged or _NextChunk is set to -1; a resend
                // reply leaves _NextChunk unchanged, so the same part goes again on the next pass.
                while ( _NextChunk <= _NumChunks && _NextChunk != -1 )
                {
                    Global.Get().WriteToLog("Creating headers for part " + _NextChunk + "...");
					// For part 3 of 200000 characters, start is 96000 * 2 = 192000; the last part
					// takes everything from there (8000 characters), and earlier parts take
					// exactly _ChunkLength.
					start = _ChunkLength * (_NextChunk - 1);
					
					_PartHeaders = "PART=" + _NextChunk + "a" + _NumChunks + "&";

					if ( _NextChunk != _NumChunks )
					{
						_Data = _TempData.Substring(start, _ChunkLength);
					}
					else
					{
						_Data = _TempData.Substring(start);
					}
                    // Each pass rebuilds _Data from _TempData, so the form body ThrowDataPart
                    // stores in _Data does not carry into the next part.
                    this.CleanData();

                    try
                    {
                        this.ThrowDataPart();
                    }
                    catch (Exception sysError)
                    {
                        // A transport or parse error ends the whole throw at this part.
                        _Success = false;
                        Global.Get().WriteToLog("Throwing Data Error 1:");
                        Global.Get().WriteToLog(sysError);
                        break;
                    }
				}
            }
            catch (Exception sysError)
            {
                // Errors outside the per-part call also end the throw unsuccessfully; if no data
                // was loaded, for example, the part count cannot be computed.
                _Success = false;
                Global.Get().WriteToLog("Throwing Data Error 2y:");
                Global.Get().WriteToLog(sysError);
            }
		}

        /// <summary>
        /// Throws a part of the string to the target server.
        /// </summary>
		public void ThrowDataPart()
		{
            Global.Get().WriteToLog("Preparing Post...");
			bool resend = false;
			string node = "";
			string status = "";
			string response = string.Empty;
			status = "";
			node = "";

            // Form body: key headers, part header, then the URL-encoded part, e.g.
            // throwno=2&eid=7&r=...&PART=1a3&XMLDOC=....
            _Data = _EncryptionHeaders + _PartHeaders + "XMLDOC=" + _Data;

            UTF8Encoding utf_encoder = new UTF8Encoding();

            Global.Get().WriteToLog("Encrypting data...");
            // The bytes sent are the UTF-8 form of that body, and ContentLength is set from their
            // count.
            byte[] originalBytes = utf_encoder.GetBytes(_Data);
            Global.Get().WriteToLog("Data Encrypted.");

            HttpWebRequest webRequest;
            string serverConnection = string.Empty;

            // The scheme follows the shared UseSSL setting.
            if (Global.Get().UseSSL)
                serverConnection = "https://" + _TargetServer;
            else
                serverConnection = "http://" + _TargetServer;


            Global.Get().WriteToLog("Creating HttpWebRequest for " + serverConnection);

            webRequest = (HttpWebRequest)HttpWebRequest.Create(serverConnection + "/attendance_catch.phtml");

            Global.Get().WriteToLog("HttpWebRequest Created.");

            #region Proxy Bypass list
            string[] proxyByPassList = {serverConnection};
            #endregion

            // With BypassProxy set, the request goes through a fixed proxy that skips local
            // addresses and the target's own address.
            if (Global.Get().BypassProxy)
            {
                Global.Get().WriteToLog("Setting Web Proxy");
                webRequest.Proxy = new WebProxy("http://proxy.example:3128", true, proxyByPassList);
            }

			// This process-wide setting makes the POST send its body without waiting for a
			// 100-Continue reply.
			System.Net.ServicePointManager.Expect100Continue = false;
			
			webRequest.Method = "POST";
            webRequest.ContentType="application/x-www-form-urlencoded";
            webRequest.ContentLength = originalBytes.Length;

            Stream requestStream;
            
			Global.Get().WriteToLog("Creatng Request Stream...");
            requestStream = webRequest.GetRequestStream();
            Global.Get().WriteToLog("Stream Created.");
            Global.Get().WriteToLog("Writing Data...");
            requestStream.Write(originalBytes, 0, originalBytes.Length);
            Global.Get().WriteToLog("Data Sent.");
            Global.Get().WriteToLog("Closing Stream...");
            requestStream.Close();
            Global.Get().WriteToLog("Stream Closed.");
            Global.Get().WriteToLog("Requesting Response...");
            HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
            Global.Get().WriteToLog("Server Response: " + webResponse.StatusCode);

            // Only a 200 reply is parsed; otherwise status stays empty and the outcome falls to
            // the resend check below.
            if (webResponse.StatusCode == HttpStatusCode.OK)
            {
                // Get response stream.
                Global.Get().WriteToLog("Reading Response Stream...");
                Stream responseStream = webResponse.GetResponseStream();

                // Read response stream.
                StreamReader streamReader = new StreamReader(responseStream);
                response = streamReader.ReadToEnd();
                Global.Get().WriteToLog("Response Stream successfully recieved.");
                Global.Get().WriteToLog("Parsing response...");
                TextReader stringRead = new StringReader(response);
                XmlTextReader responseReader = new XmlTextReader(stringRead);
                responseReader.XmlResolver = null;
                Global.Get().WriteToLog("Response parsed.");
                Global.Get().WriteToLog("Response: " + response);

                // Walking the reply, status takes the text of a STATUS element, and resend becomes
                // true when an element's text reads 1.
                while (responseReader.Read())
                {
                    Global.Get().WriteToLog("Iterating through response...");
                    if (responseReader.IsStartElement())
                    {
                        node = responseReader.Name;
                        responseReader.Read();
                        if (responseReader.IsStartElement())
                        {
                            node = responseReader.Name;
                        }
                        if (node == "STATUS")
                        {
                            status = responseReader.ReadString();
                        }
                        if (responseReader.ReadString() == "1")
                        {
                            resend = true;
                        }
                    }
                }

                Global.Get().WriteToLog("Response successfully read.");
            }
            webResponse.Close();

            // OK moves on to the next part.
            if (status == "OK")
            {
                this._Success = true;
                Global.Get().WriteToLog("SUCCESS: " + _NextChunk);
                this._NextChunk++;
            }
            else if (status.IndexOf("Part Required:") > -1)
            {
                this._Success = false;
                // A status such as "Part Required: 2" splits on spaces into three words, and the
                // third, 2, becomes the next part to send.
                string[] nextChunkNumber = status.Split(' ');
                this._NextChunk = System.Convert.ToInt32(nextChunkNumber[2]);
                Global.Get().WriteToLog("FAILED Part Required: " + _NextChunk);
                Global.Get().WriteToLog("Response: " + response);
            }
            else if (resend == false)
            {
                // Any other status without a resend flag, including an empty one, is final:
                // _NextChunk becomes -1 so ThrowData stops.
                this._Success = false;
                Global.Get().WriteToLog("FAILED Resend equals False: " + _NextChunk);
                Global.Get().WriteToLog("Response: " + response);

                //Force exit while
                this._NextChunk = -1;
            }
            else
            {
                // A resend request keeps _NextChunk, so the same part is posted again.
                this._Success = false;
                Global.Get().WriteToLog("FAILED: " + status);
                Global.Get().WriteToLog("Response: " + response);
            }
		}

	}
}
