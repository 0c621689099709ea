using System;
using UnityEngine;

[System.Serializable]
public class Dictionary : MonoBehaviour
{
	public string BlockedWordsText;
	public string[] BlockedWords;

	public virtual void Start ()
	{
		// One blocked word per line; empty lines become empty entries, which IsStringOk skips.
		BlockedWords = BlockedWordsText.Split(char.Parse( "\n" ));
	}

	// Returns true if a string is not using bad words or false if it is using
	public virtual bool IsStringOk ( string str )
	{ 
		for (int i = 0; i < BlockedWords.Length; ++i ) 
		{ 
			// The match is case-sensitive and matches substrings, so a blocked word also rejects
			// any longer word that contains it.
			if (BlockedWords[i].Length > 0 && str.Contains(BlockedWords[i]))
	 		{ 
	 			return false; 
	 		}
	 	}
		return true;
	}

	public virtual void Main ()
	{
	}
}
