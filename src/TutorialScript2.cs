/*
 * Walks through a chain of tutorial texts, fading each one's first three child TextMeshes in while
 * a downward raycast from that text hits something and out once it stops. Start fills Subtexts
 * from the first text's children. Each finished fade-out advances CurrentText, capped at 7, and
 * refills Subtexts from the new text. Once index 7 is reached, a hit starts a fade to the
 * "Levels2" scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TutorialScript2 : MonoBehaviour
{
	public Transform[] Texts;
	public Vector3 RayDirection = Vector3.down;
	public int CurrentText;
	public bool able2;
	public Transform[] Subtexts;
	
	public Transform Kvader;
	
	private bool CheckEnd;
	public AnimTrans GUIFADE;

	public IEnumerator Start()
{
    int index = 0;
    // Subtexts must already have a slot for every child; with fewer than three children, the later
    // slots keep their old transforms.
    foreach (Transform subtext in Texts[0])
    {
        Subtexts[index] = subtext;
        index++;
    }
    yield return null;
    Kvader.position = new Vector3(-6, 2, 0);
}

	public void  Update ()
	{
		if(Physics.Raycast(Texts[CurrentText].position,RayDirection,3.5f))
		{
			// Alpha rises by 3 per second: at 60 fps each frame adds about 0.05, so a fade from 0
			// to 1 takes about a third of a second. able2 records that a fade-in has happened.
			float alpha0 = ((TextMesh)Subtexts[0].GetComponent(typeof(TextMesh))).color.a + 3*Time.deltaTime; 
			Color textColor0 = ((TextMesh)Subtexts[0].GetComponent(typeof(TextMesh))).color; 
			textColor0.a = alpha0;
			((TextMesh)Subtexts[0].GetComponent(typeof(TextMesh))).color = textColor0;
			float alpha1 = ((TextMesh)Subtexts[1].GetComponent(typeof(TextMesh))).color.a + 3*Time.deltaTime; 
			Color textColor1 = ((TextMesh)Subtexts[1].GetComponent(typeof(TextMesh))).color; 
			textColor1.a = alpha1;
			((TextMesh)Subtexts[1].GetComponent(typeof(TextMesh))).color = textColor1;
			float alpha2 = ((TextMesh)Subtexts[2].GetComponent(typeof(TextMesh))).color.a + 3*Time.deltaTime; 
			Color textColor2 = ((TextMesh)Subtexts[2].GetComponent(typeof(TextMesh))).color; 
			textColor2.a = alpha2;
			((TextMesh)Subtexts[2].GetComponent(typeof(TextMesh))).color = textColor2;
			able2 = true;
		}
		else if(able2 == true)
		{
			float alpha3 = ((TextMesh)Subtexts[0].GetComponent(typeof(TextMesh))).color.a - 3*Time.deltaTime; 
			Color textColor3 = ((TextMesh)Subtexts[0].GetComponent(typeof(TextMesh))).color; 
			textColor3.a = alpha3;
			((TextMesh)Subtexts[0].GetComponent(typeof(TextMesh))).color = textColor3;
			float alpha4 = ((TextMesh)Subtexts[1].GetComponent(typeof(TextMesh))).color.a - 3*Time.deltaTime; 
			Color textColor4 = ((TextMesh)Subtexts[1].GetComponent(typeof(TextMesh))).color; 
			textColor4.a = alpha4;
			((TextMesh)Subtexts[1].GetComponent(typeof(TextMesh))).color = textColor4;
			float alpha5 = ((TextMesh)Subtexts[2].GetComponent(typeof(TextMesh))).color.a - 3*Time.deltaTime; 
			Color textColor5 = ((TextMesh)Subtexts[2].GetComponent(typeof(TextMesh))).color; 
			textColor5.a = alpha5;
			((TextMesh)Subtexts[2].GetComponent(typeof(TextMesh))).color = textColor5;
			 
			// Only the first subtext's alpha decides when the fade-out is over.
			if(((TextMesh)Subtexts[0].GetComponent(typeof(TextMesh))).color.a < 0.005f)
			{
				able2 = false;
				if(CurrentText < 7)
				{
					CurrentText = CurrentText+1;
				}
				// Texts needs at least eight entries, because index 7 is the last one read.
				if(CurrentText == 7)
				{
					CheckEnd = true;
				}
				int index = 0;
				foreach (Transform subtext in Texts[CurrentText])
				{
					Subtexts[index] = subtext;
					index++;
				}
			}
		}
		// This check runs on every frame the ray hits, so Fade is called again on each of those
		// frames while the last text is current.
		if(CheckEnd == true && Physics.Raycast(Texts[CurrentText].position,RayDirection,3.5f))
		{
			GUIFADE.Fade(2,"Levels2");
		}
	}
}
