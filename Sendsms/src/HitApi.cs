/*
 * Sends an SMS request to a configurable host in one of three formats: a query-string GET, a JSON
 * POST or an XML POST, each aimed at a path under /rest/services/sendSMS. Each method builds its
 * request text by string concatenation from much the same parameters, sends it with HttpWebRequest
 * and returns the server's response body as a string. The GET and JSON methods return "fail" on
 * any exception, while the XML method returns the exception message instead. The only state kept
 * between calls is the field written in the XML error path.
 */
using System;
using System.Net;
using System.IO;
using System.Text;

namespace Sendsms
{
     public class HitApi
	{
        private string temp;
		
    public string hitGetApi(string serverURL, string authkey, string message, string senderId, string routeId, string mobileNos, string smsContentType, string groupId, string scheduleddate, string signature, string groupName	)
	{
		// Percent-encoding the message keeps spaces, ampersands and equals signs in the text from
		// splitting the query; "Hi & bye" becomes "Hi%20%26%20bye". The other values are appended
		// as given.
		var escapedMessage=Uri.EscapeDataString(message);
		try
		{
			string URL = "http://" + serverURL + "/rest/services/sendSMS/sendGroupSms?AUTH_KEY=" + authkey + "&message=" + escapedMessage + "&senderId=" + senderId + "&routeId=" + routeId + "&mobileNos=" + mobileNos + "&smsContentType=" + smsContentType;
			// Each optional parameter is appended only when it is neither null nor empty, in the
			// order groupName, scheduleddate, signature, groupId.
			if (!string.IsNullOrEmpty(groupName))
			{
				URL = URL + "&groupName=" + groupName;
			}
			if (!string.IsNullOrEmpty(scheduleddate))
			{
				URL = URL + "&scheduleddate=" + scheduleddate;
			}
			if (!string.IsNullOrEmpty(signature))
			{
                URL = URL + "&signature=" + signature;
			}
			if (!string.IsNullOrEmpty(groupId))
			{
				URL = URL + "&groupId=" + groupId;
			}
			Uri address = new Uri(URL);

			// The empty check matters because String.Replace throws when the value to find is
			// empty or null. Otherwise every occurrence of the auth key in the logged URL is
			// masked.
			Console.WriteLine("CreateURL :: hitGetApi:: " + (string.IsNullOrEmpty(authkey) ? URL : URL.Replace(authkey, "****")));
			
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address);
			request.Method = "GET";
			
			request.ContentType = "text/json";
			// GetResponse throws a WebException for error statuses, so that case also ends in the
			// catch below and returns "fail".
			using (var response = request.GetResponse() as HttpWebResponse)
			{
				StreamReader reader = new StreamReader(response.GetResponseStream());
				string json = reader.ReadToEnd();

				return json;


			}
		}

		catch(Exception e)
		{
            Console.WriteLine(e.Message);
            return "fail";

		}
			
			
	}
    
    
	
	
	     public string hitPostApi(string url, string authKey, string message, string senderId, string routeId, string mobileNo, string smsType, string scheduledTime, 
	                                    string signature, string groupName, string groupId)
	    {
		      try
		      {
		         string requestUrl = "http://" + url + "/rest/services/sendSMS/sendGroupSms?AUTH_KEY=" + authKey;
			     // Backslashes are escaped first so the backslashes added for quotes and line
			     // breaks are not doubled again. For example, say "hi" becomes say \"hi\". The
			     // other fields are inserted without escaping.
			     string jsonBody = "{\"smsContent\":\"" + message.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n") + "\",\"routeId\":\"" + routeId + "\",\"mobileNumbers\":\"" + mobileNo + "\",\"senderId\":\"" + senderId + "\",\"smsContentType\":\"" + smsType + "\"";
			     if (groupName!=null && !groupName.Equals(""))
			     {
						jsonBody += ",\"groupName\":\"" + groupName + "\"";
				 }
				 if (groupId!=null && !groupId.Equals(""))
				 {
					    jsonBody += ",\"groupId\":\"" + groupId + "\"";
				 }
				 if (scheduledTime!=null && !scheduledTime.Equals(""))
					  {
					jsonBody += ",\"scheduleddate\":\"" + scheduledTime + "\"";
				 }
				 if (signature!=null && !signature.Equals(""))
				 {
					    jsonBody += ",\"signature\":\"" + signature + "\"";
				 }
					 // The closing brace is added only after all optional fields, so the body
					 // stays one JSON object.
					 jsonBody += "}";
			        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
			        request.Method = "POST";
			        byte[] bytes = Encoding.UTF8.GetBytes(jsonBody);
			        request.ContentType = "application/json";
			        // ContentLength must be set before GetRequestStream is called, and the stream
			        // is closed before GetResponse so the body is fully sent.
			        request.ContentLength = bytes.Length;
			        Stream requestStream = request.GetRequestStream();
			        requestStream.Write(bytes, 0, bytes.Length);
			        requestStream.Close();
			        // The inner try covers reading the response and the outer one covers building
			        // and sending the request; both paths return "fail".
			        try
			        {
					var response = request.GetResponse();
					var s = response.GetResponseStream();
					var reader = new StreamReader(s);
					var smsResponse = reader.ReadToEnd();
					Console.Out.WriteLine(smsResponse);
					reader.Close();
					
					return smsResponse;
			        }
			        catch(Exception ex)
			        {
					Console.Out.WriteLine("---------Enter in exception--------");
					Console.Out.WriteLine(ex.Message);
					return "fail";
			        }
					
    	       }
		catch(Exception e)
		{
		            Console.Out.WriteLine("-----------------");
					Console.Out.WriteLine(e.Message);
					return "fail";
		}
		}
		    
		public string hitXmlApi(string serverURL, string authkey, string message, string senderId, string routeId, string mobileNos, string smsContentType, string groupId, string scheduleddate, string signature, string groupName)
		{
		      Console.WriteLine("in at hit xml api ");
		      string url="http://"+ serverURL + "/rest/services/sendSMS/sendGroupSmsXmlApi";
		      try
				{
				// Unlike the other two methods, every element is always present: a null or empty
				// value yields an empty tag. Only the message is XML-escaped, so "<" becomes
				// "&lt;".
				string xmlData="<Sms>"+
					"<AUTH_KEY>"+ authkey+"</AUTH_KEY>"+
					"<smsContent>"+System.Security.SecurityElement.Escape(message)+"</smsContent>"+
					"<senderId>"+senderId+"</senderId>"+
					"<routeId>"+routeId+"</routeId>"+
					"<smsContentType>"+smsContentType+"</smsContentType>"+
					"<groupName>"+groupName+"</groupName>"+
					"<signature>"+signature+"</signature>"+
					"<scheduleddate>"+scheduleddate+"</scheduleddate>"+
					"<mobileNumbers>"+mobileNos+"</mobileNumbers>"+
					"<groupId>"+groupId+"</groupId>"+
					"</Sms>";
					
					Console.WriteLine("url>>>>>>>{0}", url);
					// Each ReadLine pauses until a line is entered on the console before the
					// request continues.
					Console.ReadLine();
					Console.WriteLine("data>>>>>>>{0}", string.IsNullOrEmpty(authkey) ? xmlData : xmlData.Replace(authkey, "****"));
					Console.ReadLine();
					
					HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			        request.Method = "POST";
			        byte[] bytes = Encoding.UTF8.GetBytes(xmlData);
			        request.ContentType = "application/json";
			        request.ContentLength = bytes.Length;
			        Stream requestStream = request.GetRequestStream();
			        requestStream.Write(bytes, 0, bytes.Length);
			        requestStream.Close();
					var response = request.GetResponse();
					var s = response.GetResponseStream();
					var reader = new StreamReader(s);
					var smsResponse = reader.ReadToEnd();
					Console.Out.WriteLine(smsResponse);
					reader.Close();
					
					return smsResponse;
					
    	       }
		catch(Exception e)
		{
		            Console.Out.WriteLine("-----------------");
					Console.Out.WriteLine(e.Message);
					// The exception text is stored in the field and returned, so callers of this
					// method see the error message rather than "fail".
					temp=e.Message;
					return temp;
		}
		      
		}
		       
	}
	
	}
