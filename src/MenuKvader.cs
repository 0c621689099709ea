/*
 * Makes a block tumble around at random, one 90 degree roll at a time. Update picks a random
 * direction while idle, then sets a pivot on the block's edge on that side and an axis, and
 * CheckRay allows the roll only if a ray that way hits something far enough off. The roll is
 * animated on a clone while the real object is hidden. When it ends, the real object is snapped,
 * turned by exactly 90 degrees and shown again. RayCheck then casts down from each box to start a
 * rail slide, a turn on the spot or a position reset. The flags canbool, railbool and rotatebool
 * decide which routine Update runs each frame.
 */
using UnityEngine;


[System.Serializable]
public class MenuKvader : MonoBehaviour
{

	public float rotation = 91;
	public float railmovement;
	public Vector3 RotateAxis = Vector3.up;
	public Vector3 RotatePoint = Vector3.zero;
	public Vector3 BoundsSize;
	public Transform copy;
	public bool canbool = true;
	[HideInInspector]
	public int able2;
	public Transform CurrentObject;
	public Transform[] boxes;
	public bool railbool;
	public int railsign;
	public bool rotatebool;
	public float direction;
	public int raylenght;
	public Vector3 rayvector = Vector3.zero;

	public void Update(){
		// Read every frame, so the pivot offsets below follow the collider's current world-space
		// size.
		BoundsSize=CurrentObject.collider.bounds.size;
		if(canbool&&!railbool&&!rotatebool)
		{
			// Random.value can return both 0 and 1, which is why the last branch tests direction
			// <= 1.
			direction=Random.value;
		}
		if(direction<0.25f&&canbool&&!railbool&&!rotatebool)
		{
			rayvector=Vector3.right;
			RotateAxis=Vector3.back;
			// The pivot sits half the block's width along the roll direction, at world height 0.
			// For example, a block at x=2 that is 2 wide pivots at x=3.
			RotatePoint=new Vector3(CurrentObject.position.x+BoundsSize.x/2,                                     0,CurrentObject.position.z);
			rotation=0;
			CheckRay();
		}
		else if (direction >= 0.25f && direction < 0.5f&&canbool&&!railbool&&!rotatebool)
		{
			rayvector=Vector3.back;
			RotateAxis=Vector3.left;
			RotatePoint=new Vector3(CurrentObject.position.x,                                     		0,CurrentObject.position.z-BoundsSize.z/2);
			rotation=0;
			CheckRay();

		}
		else if (direction >= 0.5f && direction < 0.75f&&canbool&&!railbool&&!rotatebool)
		{
			rayvector=Vector3.forward;
			RotateAxis=Vector3.right;
			RotatePoint=new Vector3(CurrentObject.position.x, 0, CurrentObject.position.z+BoundsSize.z/2);
			rotation=0;
			CheckRay();
		}
		else if (direction >= 0.75f && direction <= 1&&canbool&&!railbool&&!rotatebool)
		{
			rayvector=Vector3.left;
			RotateAxis=Vector3.forward;
			RotatePoint=new Vector3(CurrentObject.position.x-BoundsSize.x/2,                                     0,CurrentObject.position.z);
			rotation=0;
			CheckRay();
		}
		// canbool is false only while a roll that CheckRay started is still being animated.
		if(!canbool)
		{
			Rotate();
		}
		if(railbool)
		{
			RailMove();

		}
		if(rotatebool)
		{
			RotationF();
			
		}

	}
	public void CheckRay(){
		RaycastHit hit;
		hit = new RaycastHit();
		if(Physics.Raycast(CurrentObject.position,rayvector,out hit))
		{
			// A block taller than 3 needs at least 4 units of clear space before the hit, and a
			// shorter one needs 3. If the ray hits nothing, the roll is not allowed.
			if((BoundsSize.y>3&&hit.distance>=4)||(BoundsSize.y<3&&hit.distance>=3))
				{
					canbool=false;

					// A clone is only created when none exists yet, so an existing clone is reused
					// for the animation.
					if(copy==null)
					{
						copy=(Transform)Instantiate(CurrentObject);
						CurrentObject.gameObject.SetActive(false);
					}
				}
		}
	}

	public void Rotate(){

		// At 100 degrees per second the clone passes 88 degrees after about 0.9 s. The real object
		// then gets an exact 90 degree turn, so the frame-rate dependent angle never builds up.
		if(rotation<=88)
		{
			copy.RotateAround(RotatePoint ,RotateAxis,100*Time.deltaTime);
			rotation+=100*Time.deltaTime;
		}
		else
		{

			CurrentObject.gameObject.SetActive(true);
			// The position is rounded before the turn, so any drift is removed from the starting
			// point of the 90 degree turn.
			Vector3 snapped=CurrentObject.position;
			snapped.x=Mathf.Round(snapped.x);
			snapped.y=Mathf.Round(snapped.y);
			snapped.z=Mathf.Round(snapped.z);
			CurrentObject.position=snapped;
			Destroy(copy.gameObject);
			CurrentObject.RotateAround(RotatePoint ,RotateAxis, 90);
			canbool =true;
			able2=0;
			RayCheck();

		}
	}

	public void RotationF(){
		if(rotation<=88)
		{
		copy.RotateAround(RotatePoint ,RotateAxis,100*Time.deltaTime);
		rotation+=100*Time.deltaTime;
		}
		else
		{
			CurrentObject.gameObject.SetActive(true);


			Vector3 snapped=CurrentObject.position;
			snapped.x=Mathf.Round(snapped.x);
			snapped.y=Mathf.Round(snapped.y);
			snapped.z=Mathf.Round(snapped.z);
			CurrentObject.position=snapped;
			Destroy(copy.gameObject);
			CurrentObject.RotateAround(RotatePoint ,RotateAxis, 90);
		RayCheck();
		CurrentObject.gameObject.SetActive(true);
		// A rail ride that RayCheck started keeps its copy; a turn it started is dropped, so the
		// block does not keep turning on the tile.
		if(!railbool)
			Destroy(copy.gameObject);
		rotatebool=false;
		}
	}

	public void RailMove(){
		// At 1.5 units per second the clone slides for about 1.33 s. The real object is then moved
		// by exactly 2 * railsign.
		if(railmovement<=2)
		{
			Vector3 copyPosition=copy.position;
			copyPosition.z+=railsign*Time.deltaTime*1.5f;
			copy.position=copyPosition;
			railmovement+=Time.deltaTime*1.5f;
			CurrentObject.gameObject.SetActive(false);
		}
		else
		{
		CurrentObject.gameObject.SetActive(true);
		Destroy(copy.gameObject);
		Vector3 currentPosition=CurrentObject.position;
		currentPosition.z+=2*railsign;
		CurrentObject.position=currentPosition;
		railbool=false;
		RayCheck();
		}

	}

	public void Reset(){
		CurrentObject.position=new Vector3(2,2,0);
	}


	public void RayCheck(){
		foreach (Transform b in boxes){
			RaycastHit hit;
			hit = new RaycastHit();
			Ray ray=new Ray(b.position,Vector3.down);
			// The same ray is cast again in each branch. A box with nothing below it resets the
			// block, and a "Rotate" tile starts a turn about the world up axis through the tile's
			// position.
			if(Physics.Raycast(ray,out hit)&&hit.transform.tag=="Rail")
			{
				if(copy!=null)
					Destroy(copy.gameObject);
				railbool=true;
				railmovement=0;
				copy=(Transform)Instantiate(CurrentObject);
				// A rail with a negative z scale sends the block toward -z. Mathf.Sign gives 1 for
				// a scale of 0.
				railsign=(int)Mathf.Sign(hit.transform.localScale.z);
			}
			else if(Physics.Raycast(ray,out hit)&&hit.transform.tag=="Untagged")
				railmovement=0;

			else if(!Physics.Raycast(ray,out hit))
				Reset();

			else if(Physics.Raycast(ray,out hit)&&hit.transform.tag=="Rotate")
			{
				if(copy!=null)
					Destroy(copy.gameObject);
				RotateAxis=Vector3.up;
				RotatePoint=hit.transform.position;
				canbool=true;
				rotation=0;
				if(!CurrentObject.gameObject.activeInHierarchy)
				{
					CurrentObject.gameObject.SetActive(true);
				}
				copy=(Transform)Instantiate(CurrentObject);
				CurrentObject.gameObject.SetActive(false);
				rotatebool=true;
			}
		}
	}

}
