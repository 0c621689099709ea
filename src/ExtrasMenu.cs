/*
 * When a touch ends, raycasts from the main camera. It fades to "Menu" for CloseButton or to
 * "Levels2" for SelectionBar, using GUIF if assigned and otherwise GUIF2.
 */
using UnityEngine;

[System.Serializable]
public class ExtrasMenu : MonoBehaviour
{
	public AnimTrans GUIF;
	public AnimTrans2 GUIF2;

	public virtual void Update () 
	{
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				RaycastHit hit;
				Ray ray ;
				ray = Camera.main.ScreenPointToRay( Input.GetTouch(0).position );
				
				// Buttons need colliders to be hit, and a miss does nothing.
				if (Physics.Raycast(ray, out hit))
				{
					if ( hit.transform.name == "CloseButton" )
					{
						if ( GUIF != null )
						{
							GUIF.Fade(2,"Menu");
						}
						else if ( GUIF2 != null )
						{
							GUIF2.Fade(2,"Menu");
						}
					}
					else if ( hit.transform.name == "SelectionBar" )
					{
						if ( GUIF != null )
						{
							GUIF.Fade(2,"Levels2");
						}
						else if ( GUIF2 != null )
						{
							GUIF2.Fade(2,"Levels2");
						}
						
					}
				}
			}
		}
	}
	public virtual void Main ()
	{}
}
