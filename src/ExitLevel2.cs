/*
 * Same touch buttons as ExitLevel, but for test play inside the level builder. Skip sets
 * loadBuildRequested, which in the same Update resets the pivot, switches from Cams[0] to Cams[1],
 * and hides BuildTransform and this object. Reset calls PivotController.Reset directly, and Escape
 * switches cameras and hides this object without resetting.
 */
using UnityEngine;

[System.Serializable]
public class ExitLevel2 : MonoBehaviour 
{
	private Rect TempRect;
	private int TouchState;
	
	public PivotRearrange PivotController;
	public GUITexture Present;
	public GUIText PresentText;
	public GUITexture Skip;
	public GUITexture Reset;
	
	/// <summary>
	/// Keeps its inspector value when no PPI key is saved.
	/// </summary>
	public int PixelsPerInch;
	
	public Camera[] Cams;
	public Transform BuildTransform;
	


	public virtual void Start () 
	{

		if ( PlayerPrefs.HasKey( "PPI" ) ) {
			PixelsPerInch = PlayerPrefs.GetInt( "PPI" );
		}
		Present.pixelInset = new Rect( ( -1.5f*PixelsPerInch ), ( -(PixelsPerInch)-(PixelsPerInch/4) ), ( 3*PixelsPerInch ), ( PixelsPerInch ) );
		// The text is a third of PixelsPerInch here, against half in ExitLevel.
		PresentText.fontSize = ( PixelsPerInch/3 );
		PresentText.pixelOffset = new Vector2( 0, ( -(PixelsPerInch) * 0.7f ) );
		Reset.pixelInset = new Rect( ( PixelsPerInch+(PixelsPerInch/2) ), ( -(PixelsPerInch)-(PixelsPerInch/4.5f) ), ( PixelsPerInch*0.8f ), ( PixelsPerInch*0.8f ) );
		Skip.pixelInset = new Rect( ( -(PixelsPerInch)-((PixelsPerInch)*0.75f)-(PixelsPerInch/2) ), -(PixelsPerInch)-(PixelsPerInch/7), ( PixelsPerInch*0.75f ), ( PixelsPerInch*0.75f ) );
		
		
		
	
	}
	
	/// <summary>
	/// Checked and cleared at the end of each Update, so a true value set before it runs triggers
	/// the return to the builder once.
	/// </summary>
	public bool loadBuildRequested;
	
	public virtual void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Cams[1].gameObject.SetActive( true );
			Cams[0].gameObject.SetActive( false );
			gameObject.SetActive( false );
		}
		if (Input.touchCount > 0)
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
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
					loadBuildRequested = true;
				}
				else if (TouchState == 2)
				{
					TouchState = 0;
					// Unlike ExitLevel, reset is never deferred.
					PivotController.Reset();
				}
			}
		if (loadBuildRequested)
		{
			loadBuildRequested = false;
			PivotController.Reset();
			Cams[0].gameObject.SetActive( false );
			Cams[1].gameObject.SetActive( true );
			BuildTransform.gameObject.SetActive( false );
			gameObject.SetActive( false );
		}
	}
    public virtual void Main ()
    {}
}
