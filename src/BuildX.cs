/*
 * Saves and restores a block level built under BuildTransform, using PlayerPrefsX arrays where
 * each entry is (type code, world x, world z). Build turns each child's tag into a code. Load
 * turns codes back into objects made from Resources prefabs, from CloneTransform, or from Cube01
 * restyled as rails. SetPillars then adds pillars under finish and spawn blocks and moves the
 * pivot. Test plays a copy of the layout and hides the editable one, and Purge shows the layout
 * again and empties it. Status text goes to the Message TextMesh, and the methods returning
 * IEnumerator only run when started with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BuildX : MonoBehaviour {
	public Transform BuildTransform;
	public Transform Message;
	public PlayerPrefsX PrefsX;
	
	/// <summary>
	/// Write index into levelObjects while Build walks the children. Both Build overloads expect it
	/// to be 0 on entry and set it back to 0 once the array is stored.
	/// </summary>
	public int count;
	/// <summary>
	/// Save slot names. The int overloads of Build and Load use key as an index here, so key must
	/// lie within 0 to Length-1.
	/// </summary>
	public string[] levelNames;
	/// <summary>
	/// Last layout encoded by Build, with one entry per child: x is the type code, y the world x
	/// and z the world z. Height and rotation are not stored.
	/// </summary>
	public Vector3[] levelObjects;
	public int levelNameSelection=12;
	/// <summary>
	/// Last array read by Load. Every entry is decoded by its x value.
	/// </summary>
	public Vector3[] loadObjects;
	/// <summary>
	/// Only element 0 is read, as the look of plain cubes (code 1 or lower) in Load.
	/// </summary>
	public Transform[] MaterialMesh;
	public Material RailMat;
	/// <summary>
	/// Template cloned for code 2 entries, instead of a Resources prefab.
	/// </summary>
	public Transform CloneTransform;
	public Transform BLights;
	public Transform TLights;
	public Transform Kvader;
	public Transform Pillar;
	public Rail RScript;
	/// <summary>
	/// SetPillars moves its CurrentObject onto the spawn block.
	/// </summary>
	public PivotRearrange PivotController;



	
	/// <summary>
	/// Encodes each direct child of BuildTransform as (tag code, x, z) and saves the array under
	/// key in one frame. Unlike Build(int), it clears the status text right away and shows no saved
	/// notice.
	/// </summary>
	public virtual void Build ( string key ) {
				((TextMesh)Message.GetComponent( typeof(TextMesh))).text = "saving level...";
				// (childCount-1)+1 is just childCount, one slot per child, so an empty
				// BuildTransform saves an empty array.
				levelObjects = new Vector3[( BuildTransform.childCount-1)+1];
				int blocktag;
				foreach ( Transform child in BuildTransform ) {
					// A tag not in the list below keeps code 0, which Load treats like code 1
					// because it tests h.x <= 1.
					blocktag = 0;
					string childTag = child.tag;
					if ( (childTag == "Untagged") ) {
						blocktag = 1;
					}
					else {
						if ( (childTag == "Respawn") ) {
							blocktag = 2;
						}
						else {
							if ( (childTag == "Finish") ) {
								blocktag = 3;
							}
							else {
								if ( (childTag == "Rail") ) {
									// A rail with zero or negative z scale is stored as code 6 and
									// a positive one as code 4; Load gives both a halved z scale,
									// negative for code 6.
									if ( (child.localScale.z <= 0) ) {
										blocktag = 6;
									}
									else {
										blocktag = 4;
									}
								}
								else {
									if ( (childTag == "Rotate") ) {
										blocktag = 5;
									}
									else {
										if ( (childTag == "Warp") ) {
											blocktag = 7;
										}
										else {
											if ( (childTag == "Broken") ) {
												blocktag = 8;
											}
										}
									}
								}
							}
						}
					}
					// Example: an untagged child at world (4, 0.5, -2) is stored as (1, 4, -2),
					// and its y is dropped.
					levelObjects[count]=new Vector3( blocktag, child.position.x, child.position.z);
					count++;
				}
				PlayerPrefsX.SetVector3Array( key, levelObjects );
				count = 0;
				((TextMesh)Message.GetComponent( typeof(TextMesh))).text = (string.Empty);
			}
	
	/// <summary>
	/// Coroutine form of Build(string) that saves under levelNames[key] and shows "LEVEL SAVED" for
	/// 2 seconds. Calling it without StartCoroutine runs none of its body.
	/// </summary>
	public virtual IEnumerator  Build ( int key ) {
		
				((TextMesh)Message.GetComponent( typeof(TextMesh))).text = "saving level...";
				levelObjects = new Vector3[( BuildTransform.childCount-1)+1];
				int blocktag;
				foreach ( Transform child in BuildTransform ) {
					blocktag = 0;
					string childTag = child.tag;
					if ( (childTag == "Untagged") ) {
						blocktag = 1;
					}
					else {
						if ( (childTag == "Respawn") ) {
							blocktag = 2;
						}
						else {
							if ( (childTag == "Finish") ) {
								blocktag = 3;
							}
							else {
								// Same rail split as in Build(string): a z scale of 0 or below
								// gives 6, above 0 gives 4.
								if ( (childTag == "Rail") ) {
									if ( (child.localScale.z <= 0) ) {
										blocktag = 6;
									}
									else {
										blocktag = 4;
									}
								}
								else {
									if ( (childTag == "Rotate") ) {
										blocktag = 5;
									}
									else {
										if ( (childTag == "Warp") ) {
											blocktag = 7;
										}
										else {
											if ( (childTag == "Broken") ) {
												blocktag = 8;
											}
										}
									}
								}
							}
						}
					}
					levelObjects[count]=new Vector3( blocktag, child.position.x, child.position.z);
					count++;
				}
				PlayerPrefsX.SetVector3Array( levelNames[key], levelObjects );
				((TextMesh)Message.GetComponent( typeof(TextMesh))).text = "LEVEL SAVED";
				// count is reset before the wait, so a save started during the 2 seconds indexes
				// from 0.
				count = 0;
		
				yield return new WaitForSeconds ( 2f );
				((TextMesh)Message.GetComponent( typeof(TextMesh))).text = (string.Empty);
			}
	
	/// <summary>
	/// Destroys the children of this component's own transform and waits 3 seconds. It then reads
	/// the array saved under levelNames[key] and rebuilds each entry as a child of BuildTransform
	/// at (y, 0, z) with no rotation.
	/// </summary>
	public virtual IEnumerator  Load ( int key ) {
				// Destroy takes effect at the end of the frame, so the loop does not change the
				// child list it is walking.
				foreach ( Transform t in transform ) {
					Destroy( t.gameObject );
				}
				yield return new WaitForSeconds ( 3f );
				loadObjects = PlayerPrefsX.GetVector3Array( levelNames[key] );
				foreach ( Vector3 h in loadObjects ) {
					// Codes are matched against upper bounds in rising order, so each value falls
					// into the first band it fits. 0 and 1 give a cube, 2 a spawn clone, 3 a
					// destination, 4 and 6 rails, 5 a Player tagged Rotate, 7 a portal, 8 and 9 a
					// broken block, and 10 or more nothing. Example: (6, 3, -2) fails <= 5, passes
					// <= 6, and becomes a rail cube at (3, 0, -2).
					if ( h.x <= 1f ) {
						GameObject g;
						g = (GameObject)( GameObject.Instantiate(
												Resources.Load( "Cube01", typeof(GameObject) ) as GameObject, 
												new Vector3( h.y, 0f, h.z ), 
												Quaternion.identity 
											));
						g.transform.parent  = BuildTransform;
						// Copies only the color of MaterialMesh[0] onto the clone's own material,
						// whereas Load(string) assigns the material itself.
						g.renderer.material.color  = MaterialMesh[0].renderer.material.color ;
					}
					else {
						if ( h.x <= 2f ) {
							GameObject g2;
							g2 = (GameObject)( GameObject.Instantiate( 
													CloneTransform.gameObject, 
													new Vector3( h.y, 0f, h.z ), 
													Quaternion.identity 
												));
							g2.transform.parent  = BuildTransform;
						}
						else {
							if ( h.x <= 3f ) {
								GameObject g3;
								g3 = (GameObject)( GameObject.Instantiate(
														Resources.Load( "Destination", typeof(GameObject) ) as GameObject, 
														new Vector3( h.y, 0f, h.z ), 
														Quaternion.identity 
													));
								g3.transform.parent  = BuildTransform;
							}
							else {
								if ( h.x <= 4f ) {
									GameObject g4;
									g4 = (GameObject)( GameObject.Instantiate(
															Resources.Load( "Cube01", typeof(GameObject) ) as GameObject, 
															new Vector3( h.y, 0f, h.z ), 
															Quaternion.identity 
														));
									g4.transform.parent  = BuildTransform;
									// Halves the prefab's z scale for code 4. Code 6 below uses
									// minus half, so the sign Build tested comes back.
									g4.transform.localScale  = new Vector3( g4.transform.localScale.x, g4.transform.localScale.y, g4.transform.localScale.z/2f );
									g4.renderer.material  = RailMat;
									g4.tag  = "Rail";
								}
								else {
									if ( h.x <= 5f ) {
										GameObject g5;
										g5 = (GameObject)( GameObject.Instantiate(
																Resources.Load( "Player", typeof(GameObject) ) as GameObject, 
																new Vector3( h.y, 0f, h.z ), 
																Quaternion.identity 
															));
										g5.transform.parent  = BuildTransform;
										// Retagging as Rotate makes a later Build encode this
										// object as 5 again.
										g5.tag  = "Rotate";
									}
									else {
										if ( h.x <= 6f ) {
											GameObject g6;
											g6 = (GameObject)( GameObject.Instantiate(
																	Resources.Load( "Cube01", typeof(GameObject) ) as GameObject, 
																	new Vector3( h.y, 0f, h.z ), 
																	Quaternion.identity 
																));
											g6.transform.parent  = BuildTransform;
											g6.renderer.material  = RailMat;
											g6.transform.localScale  = new Vector3( g6.transform.localScale.x, g6.transform.localScale.y, -g6.transform.localScale.z/2f );
											g6.tag  = "Rail";
										}
										else {
											if ( h.x <= 7f ) {
												GameObject g7;
												g7 = (GameObject)( GameObject.Instantiate(
																		Resources.Load( "Portal", typeof(GameObject) ) as GameObject, 
																		new Vector3( h.y, 0f, h.z ), 
																		Quaternion.identity 
																	));
												g7.transform.parent  = BuildTransform;
											}
											else {
												// The bound is < 10, so codes 8 and 9 load as Broken
												// and larger values are skipped.
												if ( h.x < 10 ) {
													GameObject g8;
													g8 = (GameObject)( GameObject.Instantiate(
																			Resources.Load( "Broken", typeof(GameObject) ) as GameObject, 
																			new Vector3( h.y, 0f, h.z ), 
																			Quaternion.identity 
																		));
													g8.transform.parent  = BuildTransform;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
	
	/// <summary>
	/// Same decoding as Load(int), but it reads the array saved directly under key.
	/// </summary>
	public virtual IEnumerator  Load ( string key ) {
				foreach ( Transform t in transform ) {
					Destroy( t.gameObject );
				}
				yield return new WaitForSeconds ( 3f );
				loadObjects = PlayerPrefsX.GetVector3Array( key );
				foreach ( Vector3 h in loadObjects ) {
					if ( h.x <= 1f ) {
						GameObject g;
						g = (GameObject)( GameObject.Instantiate(
												Resources.Load( "Cube01", typeof(GameObject) ) as GameObject, 
												new Vector3( h.y, 0f, h.z ), 
												Quaternion.identity 
											));
						g.transform.parent  = BuildTransform;
						// Assigns MaterialMesh[0]'s material, not just its color as Load(int)
						// does.
						g.renderer.material  = MaterialMesh[0].renderer.material ;
					}
					else {
						if ( h.x <= 2f ) {
							GameObject g2;
							g2 = (GameObject)( GameObject.Instantiate( 
													CloneTransform.gameObject, 
													new Vector3( h.y, 0f, h.z ), 
													Quaternion.identity 
												));
							g2.transform.parent  = BuildTransform;
						}
						else {
							if ( h.x <= 3f ) {
								GameObject g3;
								g3 = (GameObject)( GameObject.Instantiate(
														Resources.Load( "Destination", typeof(GameObject) ) as GameObject, 
														new Vector3( h.y, 0f, h.z ), 
														Quaternion.identity 
													));
								g3.transform.parent  = BuildTransform;
							}
							else {
								if ( h.x <= 4f ) {
									GameObject g4;
									g4 = (GameObject)( GameObject.Instantiate(
															Resources.Load( "Cube01", typeof(GameObject) ) as GameObject, 
															new Vector3( h.y, 0f, h.z ), 
															Quaternion.identity 
														));
									g4.transform.parent  = BuildTransform;
									g4.transform.localScale  = new Vector3( g4.transform.localScale.x, g4.transform.localScale.y, g4.transform.localScale.z/2f );
									g4.renderer.material  = RailMat;
									g4.tag  = "Rail";
								}
								else {
									if ( h.x <= 5f ) {
										GameObject g5;
										g5 = (GameObject)( GameObject.Instantiate(
																Resources.Load( "Player", typeof(GameObject) ) as GameObject, 
																new Vector3( h.y, 0f, h.z ), 
																Quaternion.identity 
															));
										g5.transform.parent  = BuildTransform;
										g5.tag  = "Rotate";
									}
									else {
										if ( h.x <= 6f ) {
											GameObject g6;
											g6 = (GameObject)( GameObject.Instantiate(
																	Resources.Load( "Cube01", typeof(GameObject) ) as GameObject, 
																	new Vector3( h.y, 0f, h.z ), 
																	Quaternion.identity 
																));
											g6.transform.parent  = BuildTransform;
											g6.renderer.material  = RailMat;
											g6.transform.localScale  = new Vector3( g6.transform.localScale.x, g6.transform.localScale.y, -g6.transform.localScale.z/2f );
											g6.tag  = "Rail";
										}
										else {
											if ( h.x <= 7f ) {
												GameObject g7;
												g7 = (GameObject)( GameObject.Instantiate(
																		Resources.Load( "Portal", typeof(GameObject) ) as GameObject, 
																		new Vector3( h.y, 0f, h.z ), 
																		Quaternion.identity 
																	));
												g7.transform.parent  = BuildTransform;
											}
											else {
												if ( h.x < 10 ) {
													GameObject g8;
													g8 = (GameObject)( GameObject.Instantiate(
																			Resources.Load( "Broken", typeof(GameObject) ) as GameObject, 
																			new Vector3( h.y, 0f, h.z ), 
																			Quaternion.identity 
																		));
													g8.transform.parent  = BuildTransform;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
	
	/// <summary>
	/// Load(string), then SetPillars, which needs the loaded blocks.
	/// </summary>
	public virtual IEnumerator  LoadAndSetPillars ( string key ) {
				// Yielding the nested coroutine waits out Load's 3-second delay and all its
				// instantiation before the next line runs.
				yield return StartCoroutine( Load( key ) );
				SetPillars();
			}
	
	/// <summary>
	/// Shows "NO START or END" for 2 seconds, then clears the text.
	/// </summary>
	public virtual IEnumerator  TestFailed (   ) {
		
				((TextMesh)Message.GetComponent( typeof(TextMesh))).text = "NO START or END";
				yield return new WaitForSeconds ( 2f );
				((TextMesh)Message.GetComponent( typeof(TextMesh))).text = (string.Empty);
			}
	
	/// <summary>
	/// Reports the child count before anything is destroyed, destroys every child of
	/// BuildTransform, and clears the text after 3 seconds.
	/// </summary>
	public virtual IEnumerator  RemoveBlocks (   ) {
		
				((TextMesh)Message.GetComponent( typeof(TextMesh))).text = "Removed " + BuildTransform.childCount + " blocks";
				foreach ( Transform t in BuildTransform ) {
					Destroy( t.gameObject );
				}
				yield return new WaitForSeconds ( 3f );
				((TextMesh)Message.GetComponent( typeof(TextMesh))).text = (string.Empty);
			}
	
	public virtual IEnumerator  Test (   ) {
		
				// The layout is cloned while the original is still active, because a clone of an
				// inactive object starts inactive. The copy sits at (0, 3, 0), doubled in size,
				// with no parent.
				Transform copy = (Transform)Instantiate( 
							BuildTransform,
							new Vector3( 0f, 3f, 0f ),
							Quaternion.identity
						);
				copy.localScale  = new Vector3( 2f, 2f, 2f );
				// Hides the editable layout and swaps light sets, so only the copy is seen during
				// play.
				BuildTransform.gameObject.SetActive( false );
				BLights.gameObject.SetActive( false );
				TLights.gameObject.SetActive( true );
				Kvader.gameObject.SetActive( true );
				if ( GameObject.Find( "Kvader(Clone)" ) ) {
					GameObject.Find( "Kvader(Clone)" ).SetActive( true );
				}
				((TextMesh)Message.GetComponent( typeof(TextMesh))).text = "TEST PLAY";
				yield return new WaitForSeconds ( 2f );
				((TextMesh)Message.GetComponent( typeof(TextMesh))).text = (string.Empty);
			}
	
	/// <summary>
	/// Reactivates BuildTransform, which Test hides, and destroys its children. It then removes at
	/// most one active object tagged Respawn.
	/// </summary>
	public virtual void Purge (    ) {
		
				BuildTransform.gameObject.SetActive( true );
				foreach ( Transform t in BuildTransform ) {
					Destroy( t.gameObject );
				}
				// FindGameObjectWithTag returns a single active object, so only one Respawn is
				// removed per call.
				if ( GameObject.FindGameObjectWithTag( "Respawn" ) != null ) {
					Destroy( GameObject.FindGameObjectWithTag( "Respawn" ) );
				}
			}
	
	/// <summary>
	/// Enables RScript if it is assigned and puts a pillar under every active Finish-tagged object.
	/// It then puts one under the spawn block and moves the pivot there.
	/// </summary>
	public virtual void SetPillars (    ) {
		
				if ( RScript != null ) {
					RScript.enabled = true;
				}
				// The search covers the whole scene, not only BuildTransform's children.
				foreach ( GameObject finish in GameObject.FindGameObjectsWithTag( "Finish" ) ) {
					GameObject pillar = (GameObject)Instantiate( Pillar.gameObject );
					// The pillar takes the block's x and z, with y fixed at -4.05. Setting parent
					// afterwards keeps this world position.
					pillar.transform.position  = new Vector3( finish.transform.position.x, -4.05f, finish.transform.position.z );
					pillar.gameObject.SetActive( true );
					pillar.transform.parent  = finish.transform;
				}
				GameObject spawn = null;
				GameObject[] respawns = GameObject.FindGameObjectsWithTag( "Respawn" );
				int index = 0;
				// Only a Respawn whose direct parent is BuildTransform counts. If several match,
				// the last one found wins.
				while ( index < respawns.Length ) {
					GameObject candidate = respawns[index];
					if ( (candidate.transform.parent == BuildTransform) ) {
						spawn = candidate;
					}
					index++;
				}
				if ( spawn != null ) {
					GameObject spawnPillar = (GameObject)Instantiate( Pillar.gameObject );
					spawnPillar.transform.position  = new Vector3( spawn.transform.position.x, -4.05f, spawn.transform.position.z );
					spawnPillar.gameObject.SetActive( true );
					spawnPillar.transform.parent  = spawn.transform;
					// Example: a spawn at (5, 0, 3) puts CurrentObject at (5, 0, 3), then its y is
					// forced to 2, giving (5, 2, 3).
					PivotController.CurrentObject.position  = spawn.transform.position;
					
					Vector3 pivotPosition = PivotController.CurrentObject.position;
					pivotPosition.y = 2;
					
					PivotController.CurrentObject.position  = pivotPosition;
				}
			}
	
	/// <summary>
	/// Sets BuildEnter to 1 only when the key is missing, so an existing value is never
	/// overwritten.
	/// </summary>
	public virtual void Main (    ) {
		
				if ( !PlayerPrefs.HasKey( "BuildEnter" ) ) {
					PlayerPrefs.SetInt( "BuildEnter", 1 );
				}
			}
	
}
