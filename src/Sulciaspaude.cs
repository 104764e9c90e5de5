/*
 * A juice machine. A held object with FoodColor that is released inside its trigger tweens to
 * StartPoint, then into EndPoint. There it is destroyed, and its colour tints the pour particles
 * and the LiquidContainer. EnableParticles then runs a timed pour that fills a glass held in the
 * first snap slot of the child SnapperHolder. Pressing the machine plays its animation and sound,
 * and on the first press it also runs a pour. m_Co holds the running pour, and both starts check
 * it, so only one pour runs at a time. m_First is the only saved state.
 */
using System.Collections;
using UnityEngine;

public class Sulciaspaude : InteractableObject
{
	private Coroutine m_Co;
	/// <summary>
	/// True until the first press or first delivered item. Cleared, it means the contents are
	/// hidden.
	/// </summary>
	private BoolVariable m_First = new BoolVariable(true);
	
	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		// During a running pour, a press only runs the base handling: no sound, animation or
		// second pour.
		if (m_Co != null)
		{
			return;
		}
		
		// The first press copies the current particle colour to the splash and starts a pour.
		// Later presses only play sound and animation.
		if (m_First.m_BoolValue)
		{
			m_First.m_BoolValue = false;
			Invoke("HideContent", 1);
			ParticleSystem.MainModule main = m_Particle.main;
			ParticleSystem.MainModule mainSplash = m_Splash.main;
			mainSplash.startColor = main.startColor;
			m_Splash.Play();
			m_Co = StartCoroutine(EnableParticles());
		}
		
		SoundManager.PlayAudio(DropSounds.Tesla, 0.2f);
		m_Animation.Play();
	}
	
	void OnTriggerEnter2D(Collider2D c)
	{
		GravityObject go = c.GetComponent<GravityObject>();
		
		if (go == null)
		{
			return;
		}
		
		// Only objects being held get the release handler. OnTriggerExit2D removes it, so the
		// release must happen inside the trigger. AddEvent is passed a value of 1.
		if (!go.m_Pressed)
		{
			return;
		}
		
		FoodColor color = c.GetComponent<FoodColor>();
		if (color == null)
		{
			return;
		}
		
		go.AddEvent(ActionType.Up, this.gameObject, delegate()
                    {
			// Gravity is turned off before the tweens carry the object into the machine.
			go.EnableGravity(false);
			PreMoveToMashine(go.gameObject);
		}, 1);
	}
	
	void OnTriggerExit2D(Collider2D c)
	{
		GravityObject go = c.GetComponent<GravityObject>();
		
		if (go == null)
		{
			return;
		}
		
		if (!go.m_Pressed)
		{
			return;
		}
		
		FoodColor color = c.GetComponent<FoodColor>();
		if (color == null)
		{
			return;
		}
		
		go.RemoveEvent(ActionType.Up, this.gameObject);
	}
	
	void PreMoveToMashine(GameObject g)
	{
		UITweener.OnFinished onFinished = delegate()
                {
			MoveToMashine(g);
		};
		
		// Moves the object from its current position to StartPoint over 0.4 seconds, then
		// continues with MoveToMashine.
		TweenPosition.Begin(g, 0.4f, m_PreInPos.position, g.transform.position, onFinished, UITweener.Method.EaseInOut);
	}
	
	void MoveToMashine(GameObject g )
	{
		if (GetComponent<TweenScale>())
		{
			// If the machine has a TweenScale, it is reset and replayed for each delivered item.
			GetComponent<TweenScale>().Reset();
			GetComponent<TweenScale>().enabled = true;
		}
		
		if (m_First.m_BoolValue)
		{
			m_First.m_BoolValue = false;
			Invoke("HideContent", 1);
		}
		
		m_Animation.Play();
		SoundManager.PlayAudio(DropSounds.Tesla, 0.2f);
		
		// MainModule is a struct whose setters write straight to the particle system, so assigning
		// through this local copy changes the emitter.
		ParticleSystem.MainModule main = m_Particle.main;
		Color color = g.GetComponent<FoodColor>().m_Color;
		main.startColor = color;
		m_Particle.GetComponent<LiquidContainer>().m_LiquidColor = color;
		
		ParticleSystem.MainModule mainSplash = m_Splash.main;
		mainSplash.startColor = main.startColor;
		m_Splash.Play();
		
		UITweener.OnFinished onFinished = delegate()
                {
			Destroy(g);
			// A pour already running goes on with the new colour; a second one would clear its handle.
			if (m_Co == null)
				m_Co = StartCoroutine(EnableParticles());
		};
		
		// The object shrinks to 0.8 scale while it moves to EndPoint over 0.6 seconds. It is
		// destroyed only when the move finishes.
		TweenScale.Begin(g, 0.6f, Vector3.one * 0.8f);
		TweenPosition.Begin(g, 0.6f, m_InPos.position, g.transform.position, onFinished, UITweener.Method.EaseInOut);
	}
	IEnumerator EnableParticles()
	{
		// Emission starts 0.5 seconds after the pour begins.
		yield return new WaitForSeconds(0.5f);
		m_Particle.EnableEmission(true);
		GameObject tempSound = SoundManager.CreateAudio(CastleSounds.WaterLoop);
		
		// Only slot 0 of the first child SnapperHolder is checked for a glass.
		SnapperHolder s = GetComponentInChildren<SnapperHolder>();
		
		if (s.m_SnappedObjects[0] != null)
		{
			AnalyticsManager.Instance.SingleTimeObject("Juice_used");
			LiquidContainerVisual glass = s.m_SnappedObjects[0].GetComponent<LiquidContainerVisual>();
			ParticleSystem.MainModule pmain = m_Particle.main;
			m_Particle.GetComponent<LiquidContainer>().StartingColorLerp(LiquidActionType.Give, glass);
			// endValue starts at the glass's current level and grows by 0.01 per frame for 2
			// seconds, stopping once it passes m_MaxValue. At 60 fps that is up to about 120
			// steps, or 1.2.
			float endValue = glass.m_LiquidValue.m_FloatValue;
			float maxValue = glass.m_Parameters.m_MaxValue;
			float duration = 2;
			float time = 0;
			
			while (time < duration) 
			{
				time += Time.deltaTime;
				
				if (endValue <= glass.m_Parameters.m_MaxValue)
				{
					glass.AddWaterLevel(0.01f, delegate()
                    {
						glass.EndPour(false);
					}, pmain.startColor.color);
					endValue += 0.01f;
				}
				yield return null;
			}
		}
		else
		{
			// With no glass, the stream still runs for 1.5 seconds.
			yield return new WaitForSeconds(1.5f);
		}
		
		Destroy(tempSound);
		m_Particle.EnableEmission(false);
		// Clearing the handle last lets the next press or delivered item start a new pour.
		m_Co = null;
	}
	
	
	public void HideContent()
	{
		transform.Find("Graphics/Contents").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Only m_First is saved. ApplyState hides the contents again when the machine was already
	/// used.
	/// </summary>
	public override string GetState()
	{
		return JsonUtility.ToJson(m_First);
	}
	
	public override void ApplyState(string json)
	{
		m_First = JsonUtility.FromJson<BoolVariable>(json);
		
		if (!m_First.m_BoolValue)
		{
			HideContent();
		}
		
	}
	
	public override void InitComponents()
	{
		base.InitComponents();
		
		m_Components.Add(1, transform.Find("EndPoint"));
		m_Components.Add(2, transform.Find("StartPoint"));
		m_Components.Add(3, transform.Find("Particle").GetComponent<ParticleSystem>());
		m_Components.Add(4, transform.Find("SulciaspaudeSplash").GetComponent<ParticleSystem>());
		m_Components.Add(5, transform.Find("Graphics").GetComponent<Animation>());
	}
	
	private Transform m_InPos { get { return Get<Transform>(1); } }
	private Transform m_PreInPos { get { return Get<Transform>(2); } }
	private ParticleSystem m_Particle { get { return Get<ParticleSystem>(3); } }
	private ParticleSystem m_Splash { get { return Get<ParticleSystem>(4); } }
	private Animation m_Animation { get { return Get<Animation>(5); } }
}
