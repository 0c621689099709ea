/*
 * Talks to a level-sharing web service: changing nicknames, rating levels and fetching level lists
 * by recency or by user. rate, the two retrieval coroutines and saveLevel first run a blocking
 * connectivity check, while changeNick instead retries on DNS errors. Results go into shared
 * public fields, reportHolder for messages and dataFile for fetched text. Ratings are also
 * collected locally in the "Rated" player preference, and Start hides Container when a "GCname"
 * preference exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class connection2 : MonoBehaviour
{
	[HideInInspector] 
	public string WebSiteLink = "levels-server.example";
	/// <summary>
	/// The request URLs are built from a fixed host and do not read WebSiteLink.
	/// </summary>
	private string levelsaveURL = "http://" + "levels-server.example" + "/InsertLevel2.php";
	private string retrieverecentURL = "http://" + "levels-server.example" + "/RetrieveLevelsByRecent.php";
	private string retrieveuserURL = "http://" + "levels-server.example" + "/RetrieveLevelsByUser.php";
	private string rateURL = "http://" + "levels-server.example" + "/Rate.php";
	
	private string nickURL = "http://" + "levels-server.example" + "/Nick.php";
	
	public Transform Container;
	
	public bool loggedin;
	public bool ri;
	public bool sl;
	public string reportHolder;
	public string dataFile;
	
	public string username;
	public string password;
	public string nickname;
	public string mail;
	
	public string levelname;
	public string levelstring;
	public string levelnameloaded;
	public string levelstringloaded;
	
	public string problem;
	
	public GUIText pb;
	
	public bool tmp;

	public void Start ()
	{
		if(PlayerPrefs.HasKey("GCname"))
		{
			if(Container != null)
			{
				Container.gameObject.SetActive(false);
			}
		}
	}

	public virtual IEnumerator  changeNick ( string usernamez ,string nicknamez  ) {
		if(nicknamez != string.Empty)
		{
			WWWForm form = new WWWForm();
			form.AddField("username", usernamez);
			form.AddField("nickname", nicknamez);
			WWW retrieveReader = new WWW(nickURL,form);
		 
			yield return retrieveReader;
			// A failure whose error text mentions DNS resends the same form, with no retry limit;
			// any other error ends the loop.
			while(retrieveReader.error != null && retrieveReader.error.Contains("DNS"))
			{
					retrieveReader = new WWW(nickURL,form);
		 
					yield return retrieveReader;
			}
			// The reply is read only when there is no error. "nick-taken" and "nick-changed" map
			// to fixed messages, and any other reply is stored verbatim.
			if(retrieveReader.error == null || retrieveReader.error == string.Empty)
			{
				string reportTemp = retrieveReader.text;
				Debug.Log(reportTemp);
				if(reportTemp.Contains("nick-taken"))
				{
					reportHolder = "Nickname already\r\n taken";			
				}
				else if(reportTemp.Contains("nick-changed"))
				{
					reportHolder = "Nickname changed";
				}
				else
				{
					reportHolder = reportTemp;
				}
			}
			else
			{
				reportHolder = "Can't connect to\r\n the internet";
			}
		}
		else
		{
			reportHolder = "Nickname can't \nbe empty";
		}
	}
	
	public virtual void  saveLevel ( string usernamez ,string levelname ,string leveldesc ,string levelstr  ) {
	
	   if (   CheckForInternetConnection()  )
	   {
	   	  // Past the connectivity check, only an empty level name is handled, by posting a message
	   	  // to reportHolder and pb.
	   	  if(levelname == string.Empty)
	   	  {
		   reportHolder = "Name level before saving online";
		   if(pb != null)
		   {
		   	  pb.guiText.text = reportHolder;
		   }
		   return;
		  }
		}
	
	}

	public virtual IEnumerator  rate ( int id ,int rating  ) {
		if(  CheckForInternetConnection()  )
		{
			// The id and rating go in the query string, and the id is recorded locally only when
			// the reply is exactly "ok".
			string rate_URL = rateURL+"?id="+id+"&rating="+rating;
			WWW retrieveReader = new WWW (rate_URL);
     
		    yield return retrieveReader;
		    string report = retrieveReader.text;
		    Debug.Log(report);
		    if(report == "ok")
		    {
		    	string RatedIds = null;
		    	// Rated ids form a comma-wrapped list: rating id 5 first stores ",5,", and a later
		    	// id 7 makes it ",5,7,".
		    	if(PlayerPrefs.HasKey("Rated"))
		    	{
		    		RatedIds = PlayerPrefs.GetString("Rated");
		    		RatedIds = RatedIds+id+",";
		    		PlayerPrefs.SetString("Rated",RatedIds);
		    	}
		    	else
		    	{
		    		RatedIds = ","+id+",";
		    		PlayerPrefs.SetString("Rated",RatedIds);
		    	}
		    }
		}

	}
	
	public virtual IEnumerator  retrieveByRecent ( int row  ) {
		if(CheckForInternetConnection())
		{
			string retrieve_URL = retrieverecentURL+"?row="+row;
			WWW retrieveReader = new WWW (retrieve_URL);
	     
			    yield return retrieveReader;
			    // Overwrites dataFile with the reply body after the request completes.
			    dataFile = retrieveReader.text;
			    Debug.Log(dataFile);
		}
	}
	
	public virtual IEnumerator  retrieveByUser ( string usernamez  ) {
		if(CheckForInternetConnection())
		{
			// The username is URL-escaped, unlike the numeric row in retrieveByRecent.
			string retrieve_URL = retrieveuserURL+"?username="+WWW.EscapeURL(usernamez);
			WWW retrieveReader = new WWW (retrieve_URL);
	     
			    yield return retrieveReader;
			    dataFile = retrieveReader.text;
			    Debug.Log(dataFile);
		}
	}
	
	public virtual string  ReturnValue ( int x ,bool y ,string z  ) {
		if(y)
		{
			// y selects a lookup by recency using x, or by user using z. dataFile is filled only
			// when the started coroutine finishes, so the value returned is whatever was stored
			// before this call.
			StartCoroutine(retrieveByRecent(x));
			return dataFile;
		}
		else
		{
			StartCoroutine(retrieveByUser(z));
			return dataFile;
		}

	}
	
	private bool CheckForInternetConnection (  ) {
		WebClient client = null;
		Stream stream = null;
		try
		{
			client = new WebClient ();
			// Success means a stream to a fixed external address opened synchronously, which
			// blocks the caller. Any exception posts "No internet connection" to pb and returns
			// false.
			stream = client.OpenRead("http://www.google.com");
			return true;
		}
		catch(Exception)
		{
			if(pb != null)
			{
				pb.guiText.text = "No internet connection";
			}
			return false;
		}
		finally
		{
			// The client and any opened stream are disposed whether the check succeeded or threw.
			if(client != null)
			{
				client.Dispose();
			}
			if(stream != null)
			{
				stream.Dispose();
			}
		}

	}
	
	public virtual void  SetUp ( string ln ,string ls  ) {
		levelname = ln;
		levelstring = ls;
	}
}
