/*
 * Moves a pooled unit along the current guide line from RespawnManager. ShowObject resets the
 * unit, places it on the first point and sends the FSM a move input. Each Move call eases its
 * speed toward the next point and advances the target once both axes are reached. Passing the last
 * point makes the unit run away, and Die marks it dead; both report to GameManager.CheckGameOver.
 * HideObject stops its sound and resets the FSM.
 */
using UnityEngine;
public class Unit : TObject
{
	GuideLine guideLine;
	int guidePointIndex;
	public	SoundObject soundObject;
	public Collider2D[] colliders;


	public bool isDie { get; private set; }
	public bool isRunAway { get; private set; }

	public bool xPass { get; private set; }
	public bool yPass { get; private set; }

	public float acc { get; private set; }
	public float moveMaxSpeed { get; private set; }

	public float moveXSpeed { get; private set; }
	public float moveYSpeed { get; private set; }

	public bool isEnemy { get; private set; }


	public Transform nextTransform;
	public Vector3 currentPosition;
	public Vector3 nextPosition;
	public Vector3 movePosition;

	float moveTimer = 0;

	protected override void _Init ()
	{
		base._Init ();
		modelSkeleton = GetComponent<SkeletonAnimation>();
		if(modelSkeleton != null)
		{
			modelAnimationManager = GetComponent<SpineAnimationManager>();
		}

		m_objType = ObjectType.Unit;
		m_fsm = new CFSM_Unit();
		m_fsm.ownerObject = this;
	}
	
	public override void ShowObject ()
	{
		base.ShowObject ();

		isEnemy = RespawnManager.instance.IsEnemy();

		modelSkeleton.skeleton.SetSkin (isEnemy ? "thief" : "carpenter");

		isDie = false;
		isRunAway = false;
		moveTimer = 0.0f;

		_SetGuideLine ();

		for (int i = 0; i < colliders.Length; i++) 
		{
			colliders [i].enabled = true;
		}



		CFSM.SendFSMMessage (this, FSM_INPUT.FSM_INPUT_ID_MOVE, 0, null);

	
	}
	public override void HideObject ()
	{
		base.HideObject ();


		if (soundObject != null) 
		{
			soundObject.StopSound ();
		}

		m_fsm.Reset ();	
		
		currentState = m_fsm.currStateID;
	}
	void _SetGuideLine()
	{
		guideLine = RespawnManager.instance.GetCurrentGuideLine ();
		guidePointIndex = 0;

		// Needs at least two guide points. The starting velocity points along the first segment at
		// three times point 0's moveSpeed, without patternSpeed.
		Vector3 dir = (guideLine.guidePoints [guidePointIndex + 1].transform.position - guideLine.guidePoints [guidePointIndex].transform.position).normalized;
		float speed = guideLine.guidePoints [guidePointIndex].moveSpeed * 3;
		moveXSpeed = dir.x * speed;
		moveYSpeed = dir.y * speed;
		cachedTransform.position = guideLine.guidePoints [guidePointIndex].transform.position;


		_SetMoveInfo ();
		_ResetPass ();
	}
	void _SetMoveInfo()
	{
		if (guideLine.guidePoints.Count <= guidePointIndex + 1)
			return;
		
		// Target speed for the segment that ends at the next point. Acceleration is 40% of it,
		// e.g. moveMaxSpeed 3 gives acc 1.2 units per second squared.
		moveMaxSpeed = guideLine.guidePoints [guidePointIndex + 1].moveSpeed * 3 * RespawnManager.instance.patternSpeed;
		acc = moveMaxSpeed * 0.4f;
		// Facing only changes when the next point is more than 0.02 away horizontally, so
		// near-vertical segments keep the current facing. FlipX is true when the target lies to
		// the right.
		if (Mathf.Abs (cachedTransform.position.x - guideLine.guidePoints [guidePointIndex + 1].transform.position.x) > 0.02f) 
		{
			modelSkeleton.skeleton.FlipX = cachedTransform.position.x < guideLine.guidePoints [guidePointIndex + 1].transform.position.x;
		}
	}
	void _ResetPass()
	{
		xPass = false;
		yPass = false;
	}
	void _IncreaseGuidePointIndex()
	{
		guidePointIndex++;

		// After the last segment the unit runs away instead of loading move info.
		if (guidePointIndex + 1 < guideLine.guidePoints.Count) 
		{
			_SetMoveInfo ();
			_ResetPass ();
		}
		else 
		{
			RunAway();
		}
	}

	public void Die ()
	{
		for (int i = 0; i < colliders.Length; i++) 
		{
			colliders [i].enabled = false;
		}


		isDie = true;
		isRunAway = false;

		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.thief_die.ToString());


		GameManager.Instance.CheckGameOver (this);
	}
	public void RunAway ()
	{
		isDie = false;
		isRunAway = true;

		GameManager.Instance.CheckGameOver (this);
	}



	public void Move ()
	{
		int nextPointIndex = guidePointIndex + 1;
		if (nextPointIndex < guideLine.guidePoints.Count) 
		{
			movePosition = cachedTransform.position;
			currentPosition = guideLine.guidePoints [guidePointIndex].transform.position;
			nextPosition = guideLine.guidePoints [nextPointIndex].transform.position;

			// Interior points are clamped to x in -2.8..2.8 and y in -4..3.68; the first and last
			// points keep their real positions.
			if (guidePointIndex != 0) 
			{
				currentPosition.x = Mathf.Clamp (currentPosition.x, -2.8f, 2.8f);
				currentPosition.y = Mathf.Clamp (currentPosition.y, -4f, 3.68f);
			}

			if (nextPointIndex != guideLine.guidePoints.Count - 1) 
			{
				nextPosition.x = Mathf.Clamp (nextPosition.x, -2.8f, 2.8f);
				nextPosition.y = Mathf.Clamp (nextPosition.y, -4f, 3.68f);
			}

			Vector3 dir = (nextPosition - movePosition).normalized;

			nextTransform = guideLine.guidePoints [nextPointIndex].transform;

			float targetXSpeed = dir.x * moveMaxSpeed;
			float targetYSpeed = dir.y * moveMaxSpeed;

			// Each axis moves toward its target speed by at most acc times deltaTime per frame,
			// e.g. 1.2 × 0.02 = 0.024, without overshooting.
			if (moveXSpeed > targetXSpeed) 
			{
				moveXSpeed = Mathf.Max (moveXSpeed - acc * Time.deltaTime, targetXSpeed);
			} 
			else 
			{
				moveXSpeed = Mathf.Min (moveXSpeed + acc * Time.deltaTime, targetXSpeed);
			}

			if (moveYSpeed > targetYSpeed) 
			{
				moveYSpeed = Mathf.Max (moveYSpeed - acc * Time.deltaTime, targetYSpeed);
			} 
			else 
			{
				moveYSpeed = Mathf.Min (moveYSpeed + acc * Time.deltaTime, targetYSpeed);
			}



			// On interior segments, a step is taken on an axis only if it stays within x -2.9..2.9
			// and y -4.1..3.7; the first and last segments move freely.
			if(guidePointIndex != 0 && nextPointIndex != guideLine.guidePoints.Count - 1)
			{
				float x = movePosition.x + moveXSpeed * Time.deltaTime;
				float y = movePosition.y + moveYSpeed * Time.deltaTime;

				if((moveXSpeed < 0 && x > -2.9f) || (moveXSpeed > 0 && x < 2.9f))
					movePosition.x = x;
				if((moveYSpeed < 0 && y > -4.1f) || (moveYSpeed > 0 && y < 3.7f))
					movePosition.y = y;
			}
			else
			{
				movePosition.x += moveXSpeed * Time.deltaTime;
				movePosition.y += moveYSpeed * Time.deltaTime;
			}


			// Drops a footprint effect each time the speed-weighted time passes 2.
			moveTimer += Time.deltaTime * moveMaxSpeed;
			if (moveTimer > 2.0f) 
			{
				EffectObject footObj = EffectObjectPool.Instance.ShowObject (EffectType.Foot);
				footObj.cachedTransform.position = movePosition;
				moveTimer = 0.0f;
			} 


			// Ties depth to height, e.g. y = -2 gives z = -0.002.
			movePosition.z = movePosition.y / 1000;
			cachedTransform.position = movePosition;

						
			// An axis counts as passed once the unit is within 0.5 of the target on that axis, or
			// beyond it. The flags stay set until _ResetPass clears them.
			if (currentPosition.x > nextPosition.x) 
			{
				if(nextPosition.x + 0.5f >= movePosition.x)
					xPass = true;
			}
			else
			{
				if(nextPosition.x - 0.5f <= movePosition.x)
					xPass = true;
			}

			if (currentPosition.y > nextPosition.y) 
			{
				if(nextPosition.y + 0.5f >= movePosition.y)
					yPass = true;
			}
			else
			{
				if(nextPosition.y - 0.5f <= movePosition.y)
					yPass = true;
			}


			if (xPass && yPass) 
			{
				_IncreaseGuidePointIndex();
			}
		} 
		else 
		{
			RunAway();
		}
	}






	public float ContAngle (Vector3 fwd, Vector3 targetDir)
	{
		float angle = Vector3.Angle (fwd, targetDir);
		
		// Turns the unsigned 0..180 angle into 0..360 around the up axis: with fwd forward, a
		// target to the right gives 90 and a target to the left gives 270.
		if (AngleDir (fwd, targetDir, Vector3.up) == -1)
		{
			angle = 360.0f - angle;
			if(angle > 359.9999f)
				angle -= 360.0f;
			return angle;
		}
		else
			return angle;
	}
	public int AngleDir (Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		Vector3 perp = Vector3.Cross (fwd, targetDir);
		float directionValue = Vector3.Dot (perp, up);
		
		if (directionValue > 0.0)
		{
			return 1;
		}
		else if (directionValue < 0.0)
		{
			return -1;
		}
		else
		{
			return 0;
		}
	}
}
