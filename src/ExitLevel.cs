/*
 * Lays out skip and reset buttons scaled to a PPI value saved in PlayerPrefs and handles taps on
 * them. A tap counts only if it starts on a button and ends without leaving a 30-pixel square
 * around where it began. Skip fades to "levels2" through GUIF, and reset either resets
 * PivotController or marks it to die. Escape fades to "Levels2".
 */
using UnityEngine;

[System.Serializable]
public class ExitLevel : MonoBehaviour 
{  
	private Rect TempRect;
	private string LTL = "levels2";
	private int TouchState;
	
	public PivotRearrange PivotController;
	public GUITexture Present;
	public GUIText PresentText;
	public GUITexture Skip;
	public GUITexture Reset;
	public AnimTrans2 GUIF;
	
	/// <summary>
	/// Stays 0 when no PPI key is saved, which gives every inset zero size.
	/// </summary>
	private int ppi;  
	
	public virtual void Start () 
	{
	
		if ( PlayerPrefs.HasKey( "PPI" ) ) {
			ppi = PlayerPrefs.GetInt( "PPI" );
		}
		Present.pixelInset = new Rect( ( -1.5f*ppi ), ( -(ppi)-(ppi/4) ), ( 3*ppi ), ( ppi ) );
		PresentText.fontSize = ( ppi/2 );
		PresentText.pixelOffset = new Vector2( 0f, ( -(ppi)*0.75f ) );
		Reset.pixelInset = new Rect( ( ppi+(ppi/2) ), ( -(ppi)-(ppi/4.5f) ), ( ppi*0.8f ), ( ppi*0.8f ) );
		Skip.pixelInset = new Rect( ( -(ppi)-((ppi)*0.75f)-(ppi/2) ), -(ppi)-(ppi/7), ( ppi*0.75f ), ( ppi*0.75f ) );
		
	}
	
	public virtual void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GUIF.Fade(2,"Levels2");
		}
		if (Input.touchCount > 0)
         		if (Input.GetTouch(0).phase == TouchPhase.Began)
         		{
         			// A 30x30 square centred on where the touch began. Moving outside it cancels
         			// the pending button.
         			TempRect = new Rect(    ( Input.GetTouch(0).position.x ) - 15, 
         									( Input.GetTouch(0).position.y ) - 15, 
         									30, 
         									30
         							   );
         			if ( Skip.HitTest( Input.GetTouch(0).position ) )
         			{
         				TouchState = 1;
         			}
         			else if ( Reset.HitTest( Input.GetTouch(0).position ) )
         			{
         				TouchState = 2;
         			}
         		}
         	if (Input.touchCount > 0)
         		if (Input.GetTouch(0).phase == TouchPhase.Moved)
         		{
         			if ( !TempRect.Contains( Input.GetTouch(0).position ) )
         			{
         				TouchState = 0;
         			}
         		}
         	if (Input.touchCount > 0)
         		if (Input.GetTouch(0).phase == TouchPhase.Ended)
         		{
         			if (TouchState == 1)
         			{
         				TouchState = 0;
         				GUIF.Fade(2,LTL);
         			}
         			else if (TouchState == 2)
         			{
         				TouchState = 0;
         				// While the pivot cannot act, or is on a rail or a broken block, reset is
         				// deferred by setting isPrepearedToDie instead of calling Reset.
         				if (
         					!PivotController.canbool ||
         					PivotController.railbool ||
         					PivotController.brokebool
         				)
         				{
         					PivotController.isPrepearedToDie = true;
         				}
         				else
         				{
         					PivotController.Reset();
         				}
         			}
         		}
	}
    public virtual void Main ()
    {}
}
