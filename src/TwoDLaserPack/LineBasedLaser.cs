/*
 * Drives a line-renderer laser each frame while it is active: it scrolls the line texture, casts
 * through PlayerController.Instance.CastLaser5Rays, and either stretches the line to the hit point
 * or resets it to a default length. On a hit it deals damage per second to an Enemy or Stone, or
 * rolls a shield break on objects tagged "ShieldEnemy". It raises OnLaserHitTriggered from a
 * coroutine that then blocks further triggers for collisionTriggerInterval. An optional second
 * renderer draws a jittering arc whose vertex count follows the hit distance. SetLaserState has to
 * switch the laser on before Update does any of this.
 */
using System.Collections;
using UnityEngine;

namespace TwoDLaserPack
{
	public class LineBasedLaser : MonoBehaviour
	{
		#region Inspector Variables
		public bool						isTexScale						=true;
		public float					lineLengthMult					=1f;
		public float					lineLengthOffset				=0.2f;
		public float					impactOffsetMult				=1f;
		public float					laserStartScale					=1f;
		public float					laserEndScale					=1f;
		public int						laserArcSegments				=13;
		public float					laserArcMaxYDown;
		public float					laserArcMaxYUp;
		public float					laserTexOffsetSpeed				=10;
		public float					laserTexScale					=1f;
		public float					maxLaserTexScale				=1f;
		public bool						laserRotationEnabled;
		public bool						lerpLaserRotation;
		public float					turningRate						=3f;
		public float					maxLaserRaycastDistance			=13;
		public ParticleSystem			muzzle;
		public bool isUniqueLaser;  //if laser use helper shader effect
		public float dps;
		public float dpsPowerAddMult;
		public float sizePowerAddMult;
		public float oriLaserSize;

		public Vector3 oriMuzzleScale;

		public bool						isHit;
		public bool keepImpactX;
		public LineRenderer				laserLineRendererArc;
		public LineRenderer				laserLineRenderer;
		public bool						laserActive;
		public bool 					ignoreCollisions;
		public GameObject				targetGo;
		public float 					collisionTriggerInterval    			= 0.25f;
		
		public float[] laserTexSpeedRange;
		public float minLaserTexScale;
		public ParticleSystem hitSparkParticleSystem;

		public delegate void LaserHitTriggerHandler(RaycastHit2D hitInfo);
		public event LaserHitTriggerHandler OnLaserHitTriggered;
		
		GameObject						gameObjectCached;
		private float					laserAngle;
		private float					laserTextureOffset;
		private float					laserTextureXScale;
		public float					startLaserTextureXScale;

		private int startLaserSegmentLength;
		private bool waitingForTriggerTime;

		public bool						useArc;
		#endregion
		void Start()
		{
			// Zero means the value was not set in the inspector, so the material's current
			// horizontal texture scale becomes the base for every later texture-scale calculation.
			if (startLaserTextureXScale == 0)
			{
				startLaserTextureXScale = laserLineRenderer.material.mainTextureScale.x;			
			}
			// Keeps the inspector segment count, because each arc hit overwrites laserArcSegments
			// with the hit distance and SetLaserToDefaultLength restores it from here.
			startLaserSegmentLength = laserArcSegments;
		}
		void Awake()
		{
            // A zero width is treated as unset, and the renderer's width becomes the base that the
            // size scaling in Update multiplies.
            if (oriLaserSize == 0)
            {
                oriLaserSize = laserLineRenderer.widthMultiplier;
            }

            // The muzzle scale is captured only when it is unset and a muzzle exists, so a
            // muzzle-less laser keeps a zero scale.
            if (oriMuzzleScale == Vector3.zero)
            {
	            if (muzzle != null)
	            {
		            oriMuzzleScale = muzzle.transform.localScale;
	            }
            }

		}

		/// <summary>
		/// Sets the clamp range for arc vertex heights, lower bound first; with both left at zero
		/// every arc vertex lies on y = 0.
		/// </summary>
		public void SetArcY(float maxYdown,float maxYup)
		{
			laserArcMaxYDown = maxYdown;
			laserArcMaxYUp = maxYup;
		}

		#region Unity Event Functions
		void OnEnable()
		{
			// Update does nothing until this cache is filled, so the laser cannot run before its
			// first enable.
			gameObjectCached = gameObject;
			if (laserLineRendererArc != null)
			{
				laserLineRendererArc.SetVertexCount(laserArcSegments);	
			}
			
		}

		void OnDisable()
		{

		}

		private Enemy hitEnemy;
		private Stone hitStone;

		Vector2 vTexScale;
		
		void Update()
		{
			if (gameObjectCached != null && laserActive)
			{
				// The offset written here is last frame's value, since the decrement below happens
				// afterwards.
				laserLineRenderer.material.mainTextureOffset = new Vector2(laserTextureOffset, 0);
				
				
				
				
				// With exactly two entries the scroll speed is replaced every frame from that
				// range.
				if (laserTexSpeedRange.Length == 2)
				{
					laserTexOffsetSpeed = laserTexSpeedRange.GetRandomWithin();
				}
				
				
				// Subtracting scrolls the texture along the line; at speed 10 and 60 frames per
				// second the offset moves about 0.167 per frame.
				laserTextureOffset -= Time.deltaTime * laserTexOffsetSpeed;
				
				
				if (!ignoreCollisions)
				{
					var hit = PlayerController.Instance.CastLaser5Rays(maxLaserRaycastDistance, 0.02f,0.1f,transform);
					
					if (hit.collider!= null)
					{
						SetLaserEndToTargetLocation(hit);

						// The flag keeps only one trigger coroutine pending at a time.
						if (!waitingForTriggerTime)
						{
							StartCoroutine(HitTrigger(collisionTriggerInterval, hit));
						}
						
						if (dps != 0)
						{
							// Shielded objects take no damage here, only a chance to have their
							// shield broken.
							if (hit.collider.gameObject.CompareTag("ShieldEnemy"))
							{
								if (GameManager.Instance.mod_ShieldBreakChance.total > 0)
								{
									if (GameManager.Instance.mod_ShieldBreakChance.Check())
									{
										Enemy.BreakShield(hit.collider.gameObject);
									}
								}
							}
							else
							{
								hitEnemy = hit.collider.GetComponent<Enemy>();

								if (hitEnemy != null)
								{
									// Damage per second grows linearly with levelBull: dps 10,
									// dpsPowerAddMult 0.5 and levelBull 2 give 10 + 0.5*10*2 = 20,
									// so a 0.02 s frame deals 0.4.
									hitEnemy.TakeDamageByLazer((dps + (dpsPowerAddMult != 0 ? (dpsPowerAddMult * dps * PlayerController.Instance.levelBull) : 0)) * Time.deltaTime);
								}
	                            
								hitStone=hit.collider.GetComponent<Stone>();

								if (hitStone!=null)
								{
									// Same formula as for Enemy; an object carrying both
									// components is damaged twice per frame.
									hitStone.TakeDamageByLaser((dps + (dpsPowerAddMult != 0 ? (dpsPowerAddMult * dps * PlayerController.Instance.levelBull) : 0)) * Time.deltaTime);
								}
							}
						}
						

					}
					else
					{
						SetLaserToDefaultLength();
					}
					
				}
				else
				{
					SetLaserToDefaultLength();
				}

				// Scaling runs after the line was positioned, so a changed laserTexScale only
				// reaches the texture on the next frame; with sizePowerAddMult 0.25 and levelBull
				// 4 the width becomes 1 + 0.25*4 = 2 times oriLaserSize.
				if (sizePowerAddMult!=0)
				{
					laserLineRenderer.widthMultiplier = oriLaserSize + (oriLaserSize * sizePowerAddMult * PlayerController.Instance.levelBull);

					if (muzzle != null)
					{
						muzzle.transform.localScale = oriMuzzleScale * (1 + sizePowerAddMult * PlayerController.Instance.levelBull);
					}
				
					laserTexScale = Mathf.Clamp(1 / PlayerController.Instance.levelBull, minLaserTexScale, maxLaserTexScale);
				}
			}
		}

		#endregion
		
            IEnumerator HitTrigger(float triggerInterval, RaycastHit2D hit)
            {
				// Set before invoking so that a handler cannot cause a second trigger during the
				// same wait.
				waitingForTriggerTime = true;

				if (OnLaserHitTriggered != null)
				{
					OnLaserHitTriggered.Invoke(hit);
				}
				

				yield return new WaitForSeconds(triggerInterval);

				waitingForTriggerTime = false;
            }
            public ParticleSystem sub1;
			public ParticleSystem sub2;
			public ParticleSystem sub3;
			public ParticleSystem sub4;
			
			/// <summary>
			/// Level below 3 hides all four effects, 3 to 6 shows sub1 and sub2, 7 to 11 shows all
			/// four, and 12 or more leaves them unchanged; only sub1 is checked for null.
			/// </summary>
			public void ActiveSubList(int level)
			{
				if (sub1 == null)
				{
					return;
				}
				
				if (level < 3)
				{
					sub4.gameObject.SetActive(false);
				
					sub1.gameObject.SetActive(false);
					sub2.gameObject.SetActive(false);
					sub3.gameObject.SetActive(false);
				}
				else if (level < 7)
				{
					sub4.gameObject.SetActive(false);
				
					sub1.gameObject.SetActive(true);
					sub2.gameObject.SetActive(true);
					sub3.gameObject.SetActive(false);
				}
				else if (level < 12)
				{
					sub4.gameObject.SetActive(true);
					
					sub1.gameObject.SetActive(true);
					sub2.gameObject.SetActive(true);
					sub3.gameObject.SetActive(true);
				}
			}
		#region Affect Laser
		/// <summary>
		/// Disabling also stops spark emission, and Update then stops raycasting and damaging.
		/// </summary>
		public void SetLaserState(bool enabledStatus)
		{
			laserActive = enabledStatus;
			laserLineRenderer.enabled = enabledStatus;
			if (laserLineRendererArc != null)
			{
				laserLineRendererArc.enabled = enabledStatus;
			}
			
			if (hitSparkParticleSystem != null)
			{
				hitSparkParticleSystem.enableEmission = enabledStatus;
			}
		}
		
		private void SetLaserEndToTargetLocation(RaycastHit2D hit)
		{
			// Distance runs from the line renderer's transform to the hit point and becomes the x
			// of the line's second vertex.
			float distanceToHit = Vector2.Distance(hit.point, laserLineRenderer.transform.position);
			if (PlayerController.Instance.typeBull == 4)
			{
				laserLineRenderer.SetPosition(1, new Vector2(distanceToHit,0));
				laserTextureXScale = startLaserTextureXScale*(distanceToHit)*laserTexScale;
			}
			else
			{
				// Outside bullet type 4 the length is scaled and offset: distance 5, mult 1 and
				// offset 0.2 give an end at 5.2 and a texture scale of start*5.2*laserTexScale.
				laserLineRenderer.SetPosition(1, new Vector2(distanceToHit*lineLengthMult+lineLengthOffset,0));
				laserTextureXScale = startLaserTextureXScale * (distanceToHit+lineLengthOffset)*laserTexScale;
			}
			
			vTexScale = new Vector2(laserTextureXScale, 1f);
			
			if (isTexScale)
			{
				laserLineRenderer.material.mainTextureScale = vTexScale;
                				
				if (isUniqueLaser)
				{
					// Custom shader textures get the same tiling so they stay aligned with the
					// main texture.
					laserLineRenderer.material.SetTextureScale("_Gradient", vTexScale);
					laserLineRenderer.material.SetTextureScale("_Distortion",vTexScale);
				}
			}
			

			
			if (laserLineRendererArc != null)
			{
				if (useArc)
				{
					if(!laserLineRendererArc.enabled)
					{
						laserLineRendererArc.enabled = true;
					}
					
					// The distance is truncated to a vertex count, e.g. 5.7 becomes 5; a hit
					// closer than 1 unit leaves the arc with no vertices.
					var intDisHit = Mathf.Abs((int) distanceToHit);
					laserLineRendererArc.SetVertexCount(intDisHit);
					laserArcSegments = intDisHit;
				
					SetLaserArcVertices(distanceToHit, true);
				}
				else
				{
					if(laserLineRendererArc.enabled)
					{
						laserLineRendererArc.enabled = false;
					}
				}
				
				
			}

			if (hitSparkParticleSystem != null)
			{
				
				if (PlayerController.Instance.typeBull == 4)
				{
					if (!keepImpactX)
					{
						// Bullet type 4 lifts the spark 0.04 above the hit, other types 0.1, both
						// scaled by impactOffsetMult.
						hitSparkParticleSystem.transform.position =hit.point + new Vector2(0,0.04f * impactOffsetMult);
					}
					else
					{
						// With keepImpactX only the hit's x in the parent's local space is kept,
						// and the spark sits at local y 0.
						_impactPos = new Vector3(hitSparkParticleSystem.transform.parent.InverseTransformPoint(hit.point + new Vector2(0, 0.04f * impactOffsetMult)).x, 0f);
						
						if (_impactPos.y <0)
						{
							_impactPos.y = 0;
						}

						hitSparkParticleSystem.transform.localPosition = _impactPos;
					}
				}
				else
				{
					if (!keepImpactX)
					{
						hitSparkParticleSystem.transform.position = hit.point + new Vector2(0, 0.1f * impactOffsetMult);
					}
					else
					{
						_impactPos = new Vector3(hitSparkParticleSystem.transform.parent.InverseTransformPoint(hit.point + new Vector2(0, 0.1f * impactOffsetMult)).x, 0f);
						
						if (_impactPos.y < 0)
						{
							_impactPos.y = 0;
						}

						hitSparkParticleSystem.transform.localPosition = _impactPos;
					}
				}
				
				hitSparkParticleSystem.enableEmission = true;
			}
			
			
			isHit = true;
		}
		Vector3 _impactPos;
		
		private void SetLaserToDefaultLength()
		{
			// The default length in units equals laserArcSegments at call time, which after an arc
			// hit is still the truncated hit distance until it is restored below.
			laserLineRenderer.SetPosition(1, new Vector2(laserArcSegments,0));
			laserTextureXScale = startLaserTextureXScale*laserArcSegments*laserTexScale;
			
			vTexScale = new Vector2(laserTextureXScale, 1f);
			
			if (isTexScale)
			{
				laserLineRenderer.material.mainTextureScale = vTexScale;
				
				if (isUniqueLaser)
				{
					laserLineRenderer.material.SetTextureScale("_Gradient", vTexScale);
					laserLineRenderer.material.SetTextureScale("_Distortion",vTexScale);
				}
			}
			
			
			if (laserLineRendererArc != null)
			{
				if (useArc)
				{
					if(!laserLineRendererArc.enabled)
					{
						laserLineRendererArc.enabled = true;
					}
				
					laserLineRendererArc.SetVertexCount(startLaserSegmentLength);
				
					// Without a hit point no vertex is pinned, so the whole arc follows the sine
					// pattern.
					SetLaserArcVertices(0, false);
				}
				else
				{
					if(laserLineRendererArc.enabled)
					{
						laserLineRendererArc.enabled = false;
					}
					
					laserLineRendererArc.SetVertexCount(startLaserSegmentLength);

				}

				
			}
			laserArcSegments = startLaserSegmentLength;
			
			if (hitSparkParticleSystem != null)
			{
				hitSparkParticleSystem.enableEmission = false;
				// The spark is parked at x equal to the segment count, at the laser's height,
				// while its emission is off.
				hitSparkParticleSystem.transform.position = new Vector2(laserArcSegments, transform.position.y);
			}
			isHit = false;
		}

		private void SetLaserArcVertices(float distancePoint, bool useHitPoint)
		{
			// Vertex 0 is never written here and keeps its earlier position.
			for (int i = 1; i < laserArcSegments; ++i)
			{
				// Each vertex height is a sine of its index plus time times a fresh random factor
				// between 0.5 and 1.3, which makes the arc flicker, then clamped to the SetArcY
				// range.
				var yPos = Mathf.Clamp(Mathf.Sin(i + Time.time * Random.Range(0.5f, 1.3f)), laserArcMaxYDown, laserArcMaxYUp);
				// Vertices are spaced 1.2 units apart, so vertex 3 sits at x 3.6.
				Vector2 posX = new Vector2(i * 1.2f, yPos);
				if (useHitPoint)
				{
					// With a hit, the last vertex is pinned to the hit distance on y 0, joining
					// the arc to the laser's end.
					if (i == laserArcSegments - 1)
					{
						laserLineRendererArc.SetPosition(i, new Vector2(distancePoint,0));	
					}
					else
					{
						laserLineRendererArc.SetPosition(i, posX);
					}
				}
				else
				{
					laserLineRendererArc.SetPosition(i, posX);
				}
			}
		}
		#endregion
	}
}
