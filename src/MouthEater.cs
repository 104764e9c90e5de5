/*
 * A trigger-based feeding mouth. Food dragged into the trigger is checked with IsFood,
 * IsEdibleFood and CanEat. A check that fails shows a mad face after 0.3 s. Food that passes
 * schedules DelayedOpen and registers an Up action on the food. On release, the food is tweened
 * into the mouth, destroyed, and eating particles play for the length of the character's current
 * clip before OnFinishedEating runs. Leaving the trigger unregisters the action. m_Food is the
 * shared state for the food currently in the trigger.
 */
using UnityEngine;
using System.Collections;

public class MouthEater : MonoBehaviour
{
	#region Variables	
	/// <summary>
	/// Cleared when the food exits, when the release action runs and after eating; DelayedOpen acts
	/// only while it is set.
	/// </summary>
	protected GameObject m_Food;

	/// <summary>
	/// Particle color used when the food has no FoodColor.
	/// </summary>
	Color m_DefaultColor = new Color (126f / 255f, 105f / 255f, 36f / 255f, 1f);

	/// <summary>
	/// The running EatParticles coroutine, kept so StopCurrentAnim can cancel it.
	/// </summary>
	public Coroutine m_CurrentAnimation;
	public ParticleSystem.EmissionModule m_CurrentParticle;


	public ParticleType m_EatParticle = ParticleType.Eating;
	public Vector3 m_EatParticleOffset = new Vector3 (0f, 0f, 0f);
	public float m_EatParticleDuration = 1f;
	#endregion

	#region Methods
	void OnTriggerEnter2D(Collider2D c)
	{
		if (!IsFood(c.gameObject))
			return;

		GravityObject g = c.GetComponent<GravityObject>();
		FoodColor f = c.GetComponent<FoodColor>();

		// The base IsEdibleFood reads f.m_CanBeEaten, so unless a subclass overrides it, food must
		// carry a FoodColor.
		if (!IsEdibleFood(f))
		{			
			Invoke("DelayedNegative", 0.3f);
			return;
		}
		
		// Only food that is being held counts; food that merely falls in is ignored.
		if (g.m_Pressed)
		{
			m_Food = c.gameObject;
			if (CanEat(g))
			{
				Invoke("DelayedOpen", 0.3f);

				AddEatDelegate(g, f ? f.m_Color : m_DefaultColor);

			}
			else
			{
				Invoke("DelayedNegative", 0.3f);
			}
		}	

	}

	void OnTriggerExit2D(Collider2D c)
	{
		if (!IsFood(c.gameObject))
			return;

		GravityObject g = c.GetComponent<GravityObject>();
		

		RemoveEatDelegate(g);

		m_Food = null;
	}

	protected virtual void AddEatDelegate(GravityObject go, Color c)
	{
		// The action is keyed by this gameObject, which is the key RemoveEatDelegate uses to
		// unregister it.
		go.AddEvent(ActionType.Up, gameObject, delegate() 
			{		           
				RunEatDelegateActions(go, c);		
			}, 1f); 
	}

	protected virtual void RunEatDelegateActions(GravityObject go, Color c)
	{
		// Gravity is turned off and m_Food cleared. A 0.4 s tween then shrinks the food to 0.4
		// scale and moves it using the mouth position, and EatFood runs when the position tween
		// finishes.
		go.EnableGravity(false);
		m_Food = null;

		TweenScale.Begin(go.gameObject, 0.4f, Vector3.one * 0.4f);
		TweenPosition.Begin(go.gameObject, 0.4f, GetMouthPosition(), go.transform.position, delegate() {		         
			EatFood(go, c);
		}, UITweener.Method.EaseIn);
	}

	protected virtual Vector3 GetMouthPosition() { return transform.position; }

	protected virtual void RemoveEatDelegate(GravityObject go)
	{		
		// While the food is still held, the release action is removed, the character's sound stops
		// and the face goes neutral; a set m_Food also resets the face.
		if (go.m_Pressed)
		{
			go.RemoveEvent(ActionType.Up, gameObject);	
			m_Character.StopSound();
			m_Character.m_Emotions.PlayFacialExpressionFast(ExpressionType.Neutral, new Color());
		}
		if (m_Food != null)
		{			
			m_Character.m_Emotions.PlayFacialExpressionFast(ExpressionType.Neutral, new Color());
		}
	}

	void StopCurrentAnim()
	{
		// Cancelling during eating turns off emission and closes the mouth.
		if (m_CurrentAnimation != null)
		{
			StopCoroutine(m_CurrentAnimation);
			m_CurrentParticle.enabled = false;
			CloseMouth();
			m_CurrentAnimation = null;
		}
	}

	protected virtual void EatFood(GravityObject g, Color c)
	{	
		StopCurrentAnim();

		Destroy(g.gameObject);

		if (m_Character != null)
		{
			m_Character.m_Emotions.PlayFacialExpressionFast(ExpressionType.Eat, new Color(), true, null);
		}

		// The coroutine handle is stored so a later approach or eat can cancel this one first.
		m_CurrentAnimation = StartCoroutine( EatParticles(c) );

		m_Food = null;	

	}

	protected virtual void DelayedOpen()
	{		
		// A new approach cancels any eating animation that is still running.
		StopCurrentAnim();

		if (m_Food != null)
		{
			m_Character.m_Emotions.PlayFacialExpressionFast(ExpressionType.Open, new Color());
		}
	}
	
	protected virtual void CloseMouth()
	{
		m_Character.m_Emotions.PlayFacialExpressionFast(ExpressionType.Neutral, new Color());
	}

	protected virtual void OpenMouth()
	{
		m_Character.m_Emotions.PlayFacialExpressionFast(ExpressionType.Open, new Color());
	}

	protected virtual void DelayedNegative()
	{
		StopCurrentAnim();
		m_Character.m_Emotions.PlayFacialExpressionFast(ExpressionType.Mad, new Color());
	}

	protected virtual bool CanEat(GravityObject g)
	{
		return true;
	}

	protected virtual IEnumerator EatParticles(Color c)
	{
		// Timing follows the character's current clip. Example: a 1.2 s clip keeps emission on for
		// 1.2 s, and the effect is created with 1.7.
		float audioLength = m_Character.m_AudioSource.GetComponent<AudioSource>().clip.length;
		GameObject pObj = ParticleManager.CreateEffect( m_EatParticle, m_EatParticleOffset, transform, audioLength + 0.5f);

		Vector3 newPos = pObj.transform.position;
		// The effect is shifted 0.5 along negative z.
		newPos.z -= 0.5f;
		pObj.transform.position = newPos;

		ModifySimulationSpace(pObj);

		
		// The default Color() marks food without a color, and for it the effect keeps the start
		// color it was created with.
		if (c != new Color())
		{
			var main = pObj.GetComponent<ParticleSystem>().main;
			main.startColor = c;
		}

		var em = pObj.GetComponent<ParticleSystem>().emission;
		m_CurrentParticle = em;
		em.enabled = true;			
		
		yield return new WaitForSeconds(audioLength);
		
		em.enabled = false;			
		OnFinishedEating();			
		m_CurrentAnimation = null;
	}

	protected virtual void OnFinishedEating()
	{
		CloseMouth();
	}

	/// <summary>
	/// Subclass hook; it does nothing here.
	/// </summary>
	protected virtual void ModifySimulationSpace(GameObject particleObject) {}

	protected virtual bool IsFood(GameObject g)
	{
		return g.CompareTag("Food");
	}

	protected virtual bool IsEdibleFood(FoodColor f)
	{
		return f.m_CanBeEaten;	
	}
	#endregion

	#region Properties
	/// <summary>
	/// Looked up on the parents on every access.
	/// </summary>
	public virtual CharacterBase m_Character
	{
		get
		{
			return GetComponentInParent<CharacterBase>();
		}
	}
	#endregion
}
