/*
 * Keeps one persistent object that, at start, asks a level server whether levels beyond the stored
 * MaxLevel exist and, if the reply contains yes, downloads them into PlayerPrefs.
 * NewLevelsAvailable starts DownloadLevels, and both repeat their request for as long as its error
 * mentions DNS. A successful download raises MaxLevel, shows UpdateNotice and stops the arr
 * indicator that Update spins while IsSpinning is set.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Globalization;

public class FetchLevels : MonoBehaviour {

	public bool IsSpinning = false;

	/// <summary>
	/// The object survives scene loads; when a later scene brings another object tagged
	/// FetchLevels, the count exceeds one and the newcomer destroys itself.
	/// </summary>
	void  Awake (){
		DontDestroyOnLoad (transform.gameObject);
		GameObject[] gos = GameObject.FindGameObjectsWithTag ("FetchLevels");
		if (gos.Length > 1) Destroy (gameObject);
	}

	private int fs;
	public RotatableGuiItem arr;
	public Transform UpdateNotice;
	public Font Alger;
	// Use this for initialization
	void  Start (){		
		try{
			if (!PlayerPrefs.HasKey("MaxLevel")) PlayerPrefs.SetInt("MaxLevel", 36);
			StartCoroutine(NewLevelsAvailable());
		}
		catch(Exception e)
		{
						
		}
	}
	
	void  Update (){
			if (IsSpinning) arr.angle += Time.deltaTime * 270;
	}


	public IEnumerator DownloadLevels(){
		string retrieve_URL = "http://levels.example/RetrieveLevelsById.php?level="+PlayerPrefs.GetInt("MaxLevel");
		WWW retrieveReader = new WWW(retrieve_URL);
		yield return retrieveReader;
		while (retrieveReader.error != null && retrieveReader.error.Contains("DNS")){
			retrieveReader = new WWW(retrieve_URL);
			yield return retrieveReader;
		}
		try{
			if (retrieveReader.error != null) {
				arr.enabled = false;
				Debug.Log(retrieveReader.error);
			} else {
				string dataFile = retrieveReader.text;
				Debug.Log(dataFile);
				char returnChar = '\n';
				char separatorChar = '|';
				string[] dataLines = dataFile.Split(returnChar);

				int last = 0;
				for (int i = 0; i < dataLines.Length ; i++)
				{
					string[] dataPair = dataLines[i].Split(separatorChar);
					
					int levelNumber;
					// A line counts only with at least four |-separated fields and an unsigned
					// decimal level number, e.g. 37|data|5|7 stores key 37 as data and 37Moves as
					// 5|7.
					if (dataPair.Length > 3 && Int32.TryParse(dataPair[0], NumberStyles.None, CultureInfo.InvariantCulture, out levelNumber)) {

						last  = i;

						PlayerPrefs.SetString (dataPair[0], dataPair[1]);
					
						PlayerPrefs.SetString (dataPair[0]+"Moves", dataPair[2] +"|"+ dataPair[3]);
					}
				}
				
				// MaxLevel becomes the last valid line's number, so the next check starts from
				// there; with no valid line, index 0 is parsed and a failure falls into the catch.
				string rplc = dataLines[last].Split(separatorChar)[0];
				int rplcint = Int32.Parse(rplc);
				PlayerPrefs.SetInt("MaxLevel", rplcint);
				UpdateNotice.gameObject.SetActive(true);
				arr.enabled = false;
				IsSpinning = false;
			}
		} catch(Exception e){
			Debug.Log("No internet connection");
			arr.enabled = false;
			IsSpinning = false;
		}
	}

	public IEnumerator NewLevelsAvailable(){
		string check_URL = "http://levels.example/CheckUpdate.php?level="+PlayerPrefs.GetInt("MaxLevel");
		WWW retrieveReader = new WWW(check_URL);
		yield return retrieveReader;
		while (retrieveReader.error != null && retrieveReader.error.Contains("DNS")){
			retrieveReader = new WWW(check_URL);
			yield return retrieveReader;
		}

		if (retrieveReader.error == null) {
			string dataFile = retrieveReader.text;
			Debug.Log(dataFile);
			
			if (dataFile.Contains("yes")) StartCoroutine(DownloadLevels());
		}
	}

	void Main () {
		fs = Screen.height / 30;
		arr.relativePosition.y += 2 * fs;
		arr.enabled = false;
	}
}
