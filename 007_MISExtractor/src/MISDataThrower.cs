/*
 * Sends a text payload to a server by HTTP POST in numbered chunks and records whether the upload
 * worked. Callers load the payload with FileInput or StringInput, set the host with Target, then
 * call ThrowData. ThrowData counts chunks, builds a hash-based key header once over the whole
 * payload, then URL-encodes each slice and hands it to ThrowDataPart to post. The server's STATUS
 * reply steers the loop through the shared _NextChunk field, which can advance, jump to a
 * requested part, repeat, or stop.
 */
using System;
using System.Net;
using System.Text;
using System.Security.Cryptography;
using System.Xml;
using System.IO;

namespace MISExtractor
{
	class MISDataThrower
	{
		/// <summary>
		/// _Data holds the whole payload until ThrowData starts, then each encoded slice, then the
		/// full posted body; _TempData keeps the original payload during the loop.
		/// </summary>
		private string _Data;
		private string _TempData;
		private string _PartHeaders;
		private string _EncryptionHeaders;
		private string _TargetServer;
		private string _Filename;
		private int _ChunkLength;
		private int _NumChunks;
		private bool _SSL;
		private bool _Debug;
		/// <summary>
		/// This is the 1-based number of the part to send next, and -1 stops the loop. ThrowData
		/// does not reset it, so a second call on the same instance continues where the last one
		/// ended.
		/// </summary>
		private int _NextChunk = 1;
		/// <summary>
		/// Starts true; each caught failure sets it false and each OK reply sets it true again, so
		/// after ThrowData it reflects the last part's outcome.
		/// </summary>
		private bool _Success = true;
		public bool Success {get { return _Success;}}
		
		public bool Debug {get { return _Debug;}
			set{_Debug = value;}
		}
		
		public MISDataThrower()
		{
			_ChunkLength = 96000;
			
			_PartHeaders = string.Empty;
			_EncryptionHeaders = string.Empty;
			_SSL = false;
		}
		
		public MISDataThrower(bool pSSL): this()
		{
			_SSL = pSSL;
		}
		
		public void FileInput(string pFilename)
		{
			Global.Get().WriteToLog("Getting File: " + pFilename);
			_Filename = pFilename;
			try
			{
				Global.Get().WriteToLog("Opening File Stream...");
				// File.OpenText decodes the file as UTF-8. On any exception, _Data keeps its
				// previous value and _Success becomes false.
				StreamReader sr = File.OpenText(_Filename);
				Global.Get().WriteToLog("File Stream Opened.");
				Global.Get().WriteToLog("Reading file...");
				_Data = sr.ReadToEnd();
				Global.Get().WriteToLog("File Read.");
				Global.Get().WriteToLog("Closing File Stream...");
				sr.Close();
				Global.Get().WriteToLog("Disposing of File Stream.");
				sr.Dispose();
			}
			catch (Exception exc)
			{
				Global.Get().WriteToLog(exc);
				_Success = false;
			}
		}
		
		public void Target(string pDataIn)
		{
			// Pass only the host here: ThrowDataPart adds the http or https scheme and the
			// /catch.phtml path itself.
			_TargetServer = pDataIn;
		}
		
		public void StringInput(string pDataIn)
		{
			_Data = pDataIn;
		}
		
		public void GetNumChunks()
		{
			// Rounds up: 200000 characters give 2 full chunks with 8000 left over, so 3. An empty
			// payload gives 0, and ThrowData then sends nothing and leaves Success true.
			_NumChunks = _Data.Length / _ChunkLength;
			if (_Data.Length % _ChunkLength > 0)
			{
				_NumChunks++;
			}
		}
		
		public string GenerateDataKey()
		{
			DateTime d = (System.DateTime.Now);
			
			string Day = d.Day.ToString();
			string Month = d.Month.ToString();
			string Hex;
			
			// Day and month are padded to two digits, so 5 March becomes 05-03 followed by the
			// year.
			if (Day.Length < 2)
			{
				Day = "0" + Day;
			}
			if (Month.Length < 2)
			{
				Month = "0" + Month;
			}
			
			UTF8Encoding encoding = new UTF8Encoding();
			// The hashed text is a fixed prefix, the whole unencoded payload, its character count
			// and today's local date. Because of the date, the same payload hashed on another day
			// gives a different key.
			Byte[] byteArr = encoding.GetBytes("42" + _Data + _Data.Length + Day + "-" + Month + "-" + d.Year.ToString());
			Byte[] hashBytes;
            // Hash the specified byte array using the MD5 algorithm. 
            MD5 md5Hasher = new MD5CryptoServiceProvider();
            hashBytes = md5Hasher.ComputeHash(byteArr);
			StringBuilder sb = new StringBuilder();
			int i;
			
			for (i = 0; i < hashBytes.Length; i++)
			{
					// Format X gives uppercase hex without padding, so 0x0A becomes A and is
					// padded to 0A; the 16-byte hash always yields 32 characters.
					Hex = hashBytes[i].ToString("X");
					if (Hex.Length < 2)
					{
						Hex = "0" + Hex;
					}
					sb.Append(Hex);
			}
			string strMergMast;
			string strMerge;
			string strThrowNoFlags;
			
			strMergMast = "0";
			if (Global.Get().MergeMaster)
			{
				strMergMast = "1";
			}
			strMerge = "0";
			if (Global.Get().Merge)
			{
				strMerge = "1";
			}
			strThrowNoFlags = string.Empty;
			// Merge flags are added only when ThrowNo is 0. For example, Merge true and
			// MergeMaster false give merge=1&merge_master=0&.
			if (Global.Get().ThrowNo == 0)
			{
				strThrowNoFlags = "merge=" + strMerge +"&merge_master=" + strMergMast + "&";
			}
			
			_EncryptionHeaders = "throwno=" + Global.Get().ThrowNo + "&eid=" + Global.Get().ExtractId + "&r=" + sb.ToString() + "&" + strThrowNoFlags;
			return sb.ToString();
		}
		
		public void CleanData()
		{
			_Data = WebUtility.UrlEncode(_Data);
		}
		
		public void ThrowData()
		{
			int start;
			
			try
			{
				Global.Get().WriteToLog("Throwing Data to Hub Server.");
				
				GetNumChunks();			
				GenerateDataKey();
				
				_TempData = _Data;
				
				// The loop re-reads _NextChunk on each pass, so ThrowDataPart controls it. An
				// increment moves on, a server-requested number jumps there, an unchanged value
				// resends the same part, and -1 ends the loop.
				while (_NextChunk <= _NumChunks && _NextChunk != -1)
				{
					// With 200000 characters, part 3 starts at 96000 × 2 = 192000, and
					// Substring(start) takes the remaining 8000. Slicing counts unencoded
					// characters, because encoding happens afterwards.
					start = _ChunkLength * (_NextChunk-1);
					_PartHeaders = "PART=" + _NextChunk + "a" + _NumChunks + "&";
			
					if  (_NextChunk != _NumChunks)
					{	
						_Data = _TempData.Substring(start,_ChunkLength);
					}
					else
					{
						_Data = _TempData.Substring(start);
					}
					
					CleanData();
										
					try
					{
						ThrowDataPart();	
					}
					catch(Exception exc)
					{
						// Any exception while posting or parsing a part stops the whole send;
						// later parts are not attempted.
						_Success = false;
						
						Global.Get().WriteToLog("Throwing Data Error 1:");
						Global.Get().WriteToLog(exc);
						break;
					}
				}
			}
			catch (Exception Ex)
			{
				_Success = false;
				
				Global.Get().WriteToLog("Throwing Data Error 2x:");
				Global.Get().WriteToLog(Ex);
			}
		}
		
		public void ThrowDataPart()
		{
			bool resend = false;
			
			Global.Get().WriteToLog("Preparing Post...");
			
			string elementName;
			string result = "";
			string response = string.Empty;
			
			result = "";
			elementName = "";
			
			// The headers are prepended unencoded, so only the slice after XMLDOC= is URL-encoded.
			_Data = _EncryptionHeaders + _PartHeaders + "XMLDOC=" + _Data;
			UTF8Encoding encoding = new UTF8Encoding();
			Byte[] byteArray = encoding.GetBytes(_Data);
			
			System.Net.HttpWebRequest webRequest;
			string postString = string.Empty;
			
			if (_SSL || Global.Get().UseSSL)
			{
				postString =  "https://" + _TargetServer;
			}
			else
			{
				postString = "http://" + _TargetServer;
			}
			
			webRequest = (System.Net.HttpWebRequest)(WebRequest.Create(postString + "/catch.phtml"));
			
			Global.Get().WriteToLog("HttpWebRequest Created.");

			string[] BypassList = {postString};
			
			// When BypassProxy is set, a fixed proxy is assigned, with local addresses and the
			// target URL on its bypass list; otherwise the request keeps its default proxy.
			if (Global.Get().BypassProxy)
			{
				Global.Get().WriteToLog("Setting Web Proxy");
				webRequest.Proxy = new WebProxy("http://proxy.example:3128",true, BypassList);
			}
			
			// This is a process-wide ServicePointManager setting, so this and all later requests
			// send their body without waiting for a 100 Continue reply.
			System.Net.ServicePointManager.Expect100Continue = false;
			
			webRequest.Method = "POST";
			webRequest.ContentType="application/x-www-form-urlencoded";
			webRequest.ContentLength=byteArray.Length;
			
			Stream dataStream = webRequest.GetRequestStream();
			dataStream.Write(byteArray, 0, byteArray.Length);
			dataStream.Close();
		
			System.Net.HttpWebResponse webResponse;
			// GetResponse throws on error status codes, which ends up in ThrowData's per-part
			// catch. Any other non-OK code leaves result empty and is treated as a failure below.
			webResponse = (HttpWebResponse)webRequest.GetResponse();
			if (webResponse.StatusCode == HttpStatusCode.OK)
			{
				Stream responseStream;
				
				responseStream = webResponse.GetResponseStream();
				StreamReader sr;
				sr = new StreamReader(responseStream);
				response = sr.ReadToEnd();
				StringReader stringReader;
				stringReader = new StringReader(response);
				XmlTextReader responseReader;
				responseReader = new XmlTextReader(stringReader);
				responseReader.XmlResolver = null;
				
				while (responseReader.Read())
				{
				// For each start element the name is taken, and if the next node is itself a start
				// element, its name is used instead. STATUS text becomes the result, and any
				// element whose following text reads 1 sets resend.
				if (responseReader.IsStartElement())
				{
					elementName = responseReader.Name;
					
					responseReader.Read();
					if (responseReader.IsStartElement())
					 {
					 	elementName = responseReader.Name;
					 }
					
					if (elementName == "STATUS")
					{
						result = responseReader.ReadString();
					}

					if (responseReader.ReadString()=="1")
					{
						resend = true;
					}
				}
				}
				
				Global.Get().WriteToLog("Response successfully read.");
			}
			webResponse.Close();
			
			if (result == "OK")
			{
					_Success = true;
					
					Global.Get().WriteToLog("SUCCESS: " + _NextChunk);
						
					_NextChunk++;
			}
			else
			{
				// For example, "Part Required: 3" splits on spaces into Part, Required: and 3, so
				// sending resumes at part 3. A non-numeric third word makes Convert.ToInt32 throw.
				if (result.IndexOf("Part Required:") > -1)
				{	
					_Success = false;
					string[] parts;
					parts = result.Split(' ');
					_NextChunk = Convert.ToInt32(parts[2]);
					Global.Get().WriteToLog("FAILED Part Required: " + _NextChunk);
					Global.Get().WriteToLog("Response: " + response);
				}
				else if (!resend)
				{
					_Success = false;
					Global.Get().WriteToLog("FAILED Resend equals False: " + _NextChunk);
					Global.Get().WriteToLog("Response: " + response);
					_NextChunk = -1;
				}
				else
				{
					// _NextChunk is left unchanged, so the loop posts the same part again.
					_Success = false;
					Global.Get().WriteToLog("FAILED: " + result);
					Global.Get().WriteToLog("Response: " + response);
				}
			}
		}
	}
}
