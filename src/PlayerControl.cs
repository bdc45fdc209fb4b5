/*
 * Drives one fighter, human or AI, through a characterController that does the moving, aiming and
 * shooting. Update writes moveControl and AimAngle from AIStep when AI-controlled, or from SetXY,
 * SetX, SetY and Shooter otherwise. FixedUpdate keeps the body on screen and picks a target from
 * GameManager.Inst.enemys. TakeDamage lowers Lifes and, at zero, reports achievements, disables
 * this component and moves the object from enemys to DeadBodyes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : MonoBehaviour {

	public characterController cController;
	public bool AIControl = true;
	public Item_Gun Pistol, AKGun, ShootGun;
	public Transform AIMTarget;
	private bool Shoot;
	public Vector2 vectorTarget;


	public TextMesh tMesh;
	private Vector2 vControl = Vector2.zero;
	public Color playerColor;
	public UnityEngine.UI.Image lifeimg;
	public SkinnedMeshRenderer mRender;
	float _LifesMax = 3;
	public float Lifes = 3;

	public void SetColor(Color color)
	{
		tMesh.color = Color.white;
		mRender.material = new Material(mRender.material);
		mRender.material.color = color;
		lifeimg.color = Color.red;
		_assignedColor = color;
	}

	public void SetNick(string nickname)
	{
		tMesh.text = nickname;
	}

	public void SetNick(string nickname,Color color)
	{
		tMesh.color = color;
		tMesh.text = nickname;
	}

	public void SetXY(float x,float y)
	{
		vControl.x = x;
		vControl.y = y;
	}

	public void SetX(float x) {
		vControl.x = x;
	}

	public void SetY(float y) {
		vControl.y = y;
	}

	public void Shooter(bool shoot) {
		Shoot = shoot;
	}

	/// <summary>
	/// AI wander input picks a random point in the unit circle every 0.25 to 1.25 seconds, and the
	/// loop ends once the component is disabled at death.
	/// </summary>
	IEnumerator RandomState()
	{
		while(enabled)
		{
			vControl = Random.insideUnitCircle;
			yield return new WaitForSeconds(0.25f + Random.value);
		}
	}

	private Color _assignedColor;

	private void AIStep ()
	{
		if( AIMTarget != null)
		{
			// Positive when the target lies in front of the facing given by the sign of
			// localScale.x.
			float direction = Vector2.Dot(Vector2.right * cController.transform.localScale.x, AIMTarget.position - transform.position);

			Vector2 target = AIMTarget.position - transform.position;
			cController.AimAngle  = Mathf.Atan2(target.y, Mathf.Abs(target.x)) * Mathf.Rad2Deg;
			vectorTarget = (Vector2)(AIMTarget.position - transform.position)/2f;
			if (Mathf.Abs(direction) > 0.1f) {
				// Example: a target offset of (4, 2) while facing right with scale 1 gives
				// direction 4 and vectorTarget (2, 1), so x = clamp(2 + 1) = 0.85 and y = 1,
				// normalized to about (0.65, 0.76); since 0 < 4 < 7.5 it also shoots.
				vControl = new Vector2(Mathf.Clamp( vectorTarget.x + ((direction / direction)*cController.transform.localScale.x) , -0.85f, 0.85f), Mathf.Clamp( vectorTarget.y  , -1f, 1f));
			}
			vControl.Normalize();
			cController.moveControl[0] = vControl.x;
			cController.moveControl[1] = vControl.y;

			if( direction > 0f && direction < 7.5f)
			{
				cController.Shoot();
			}
		}
		else
		{
			vControl.Normalize();

			cController.moveControl[0] = vControl.x;
			cController.moveControl[1] = vControl.y;
			cController.AimAngle  = 0;
		}
	}

	void Start () {
		_LifesMax = Lifes;
		if(AIControl) StartCoroutine (RandomState());

		// MaxMinX is static, so the first player to start sets the horizontal bounds for all: x
		// becomes the left world edge plus 0.5 and y the right edge minus 0.5.
		if( MaxMinX == Vector2.zero)
		{
			 MaxMinX = Camera.main.ViewportToWorldPoint(Vector2.zero);
			MaxMinX.y = Camera.main.ViewportToWorldPoint(Vector2.right).x;
			 MaxMinX += Vector2.right/2f;
			 MaxMinX -= Vector2.up/2f;
		}

		cController.SetGun(null);
	}

	private static Vector2 MaxMinX;

	void Update () {

		// Color.Lerp clamps its factor, so the body shows the hit colour on damage and fades back
		// to its own colour over 0.25 seconds.
		mRender.material.color = Color.Lerp(new Color(0.85f,0.1f,0.25f),_assignedColor,cController.TimeSinceLastDamageTaken/0.25f);

		if(Lifes <= 0)
		{
			cController.moveControl[0] = 0;
			cController.moveControl[1] = 0;
			Lifes = 0;
		}
		else
		{
			// Bar width is 20 at full health; 1.5 of 3 lives gives 10.
			lifeimg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,20f*(Lifes/_LifesMax));
			if (AIControl) {
				AIStep();
			} else {

				cController.moveControl[0] = vControl.x;
				cController.moveControl[1] = vControl.y;

				if (AIMTarget != null) {
					float direction = Vector2.Dot(Vector2.right * cController.transform.localScale.x, AIMTarget.position - transform.position);

					Vector2 target = AIMTarget.position - transform.position;
					cController.AimAngle  = Mathf.Atan2(target.y, Mathf.Abs(target.x)) * Mathf.Rad2Deg;

					if (direction < 0f) {
						AIMTarget = null;
					}
				} else {
					cController.AimAngle  = 0;
				}

				if (Shoot) {
					cController.Shoot();
				}


				if (cController.moveControl.magnitude > 0) {
					cController.moveControl.Normalize();
				}
			}

		}
	}

	private void FixedUpdate()
	{
		Vector2 position = cController.rigidbody2D.position;

		// At or past either bound the body snaps to the nearer one, chosen by the midpoint: with
		// bounds -8.5 and 8.5, x = 9 snaps to 8.5.
		if( position.x >= MaxMinX.y || position.x <= MaxMinX.x)
		{
			if(position.x > (MaxMinX.x + (MaxMinX.y-MaxMinX.x)/2))
			{
				position.x = MaxMinX.y;
			}
			else
			{
				position.x = MaxMinX.x;
			}
			cController.rigidbody2D.position = position;
		}

		if( position.y < -5)
		{
			position.y = 12;
			cController.rigidbody2D.position = position;
			cController.rigidbody2D.velocity = Vector2.zero;
		}

		GameObject nearest = null;
		Vector3 Direction = Vector3.zero;
		// distance starts at 20 and shrinks to each closer match, so the loop keeps the nearest
		// enemy within 20; AIMTarget changes only when one is found.
		float distance = 20, magnitude = 20f;

		if(AIMTarget != null)
		{
			Direction = AIMTarget.position - transform.position;
			if(Direction.magnitude > distance)
			{
				AIMTarget = null;
			}
		}

		foreach (GameObject item in GameManager.Inst.enemys)
		{
			if(item != this.gameObject)
			{
				if(distance > (magnitude = (Direction = (item.transform.position - transform.position)).magnitude))
				{
					if(!AIControl)
					{
						// Humans lock only onto enemies in front; AI takes either side but skips
						// those within 0.25 along the facing axis.
						if(Vector2.Dot(Vector2.right * cController.transform.localScale.x, item.transform.position - transform.position) > 0)
						{
							nearest = item;
							distance = magnitude;
						}

					}
					else if(Mathf.Abs(Vector2.Dot(Vector2.right * cController.transform.localScale.x, item.transform.position - transform.position)) > 0.25f)
					{
						nearest = item;
						distance = magnitude;
					}
				}
			}
		}

		if(nearest != null)
		{
			AIMTarget = nearest.transform;
		}
	}

	public void TakeDamage(float damage,PlayerControl sender)
	{
		if(!enabled) return;

		cController.TimeSinceLastDamageTaken = 0;

		cController.PlayAnimation((Random.value > 0.5f)?"Hit_2":"Hit_1");
		Lifes-=damage;
		if( Lifes <= 0)
		{
			// Kills count toward achievements only when dealt by a human, and deaths only when the
			// victim is human.
			if(!sender.AIControl)
			{
				if(sender.cController.gun != null)
				{
					PlayGamesServices.RegisterKill(sender.cController.gun.Name);
				}
				else
				{
					PlayGamesServices.RegisterKill(string.Empty);
				}
			}
			if(!AIControl)
			{
				PlayGamesServices.RegisterDeath();
			}
			tMesh.gameObject.SetActive(false);
			// Once disabled, the component gets no Update or FixedUpdate and ignores further
			// damage; leaving enemys keeps others from targeting the body.
			enabled = false;
			lifeimg.transform.parent.parent.gameObject.SetActive(false);
			cController.Dead();
			GameManager.Inst.enemys.Remove(gameObject);
			GameManager.Inst.DeadBodyes.Add(this.gameObject);
		}
	}

	internal void SetGun(Item_Gun item) {
		cController.SetGun(item);
	}
}
