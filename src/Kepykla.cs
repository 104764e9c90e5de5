/*
 * Bakes food snapped into it and swaps the food for a recipe result. ChangableObject maps an input
 * object name to a list of outputs handed out in turn. While Kepykla is not cooking, it opens when
 * a snap delegate is added and closes when one is removed. The first snap marks cooking and
 * records the food, and the next PlayEffects starts the Bake animation and locks the food's
 * collider. ObjectSwap, ReleaseSmoke and BakeEnded are public steps that replace the food, play
 * smoke and unlock the result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Object = UnityEngine.Object;

[System.Serializable]
public class ChangableObject
{
   public string m_Input;
   
   public List<GameObject> m_Outputs;

   private int m_Index = -1;

   public GameObject GetOuput()
   {
      // m_Index starts at -1, so the first call returns entry 0. With three outputs, successive
      // calls give 0, 1, 2, 0 and so on.
      m_Index = m_Index + 1 >= m_Outputs.Count ? 0 : m_Index + 1;
      return m_Outputs[m_Index];
   }

   public bool IsInputEqual(string n) => n == m_Input;
}

public class Kepykla : SnapperHolder
{
   private GameObject m_Audio;
   
   private Snapper m_Current;

   private GameObject m_NewObj;
   
   public ChangableObject[] m_Changables;
   
    public ParticleSystem m_FireParticles;
   
    public List<ParticleSystem> m_SmokeParticles = new List<ParticleSystem>();

   public Transform m_SnapSpot;
   
   public bool m_Cooking;
   
   private bool m_StartBaking;

   private Animator m_Animator
   {
      get { return Get<Animator>(1); }
   }

   protected override void SetParent(Transform snapper)
   {
      snapper.transform.SetParent(m_SnapSpot);
   }

   protected override Vector3 GetSnapPosition(Snapper snapper, int freeSpot)
   {
      // The snap point is the snapper's offset minus its bottom center, taken relative to
      // m_SnapSpot, which SetParent makes the parent.
      return snapper.GetOffset() - snapper.m_Bottom.m_Center;
   }

   protected override bool CanSnap(Snapper snapper)
   {
      bool output = base.CanSnap(snapper);
      
      if (!output)
         return false;

      // Refuses food marked as not bakeable, and a sandwich that already has something on it.
      if (snapper.GetComponent<FoodColor>() && !snapper.GetComponent<FoodColor>().m_CanBeBaked)
      {
         output = false;
      }
      
      if (snapper.GetComponent<SandwichSH>() && snapper.GetComponent<SandwichSH>().GetFirstSnapped() != null)
      {
         output = false;
      }

      return output;
   }

   protected override void Snap(Snapper snapper, bool animate = true, bool useEffects = true)
   {
      // Only a snap while idle starts a bake, and m_StartBaking hands that start to the next
      // PlayEffects call.
      if (!m_Cooking)
      {
         m_Cooking = true;
         m_Current = snapper;
         m_StartBaking = true;
      }

      base.Snap(snapper, animate, useEffects);
   }

   protected override void PlayEffects(Snapper snapper)
   {
      if (m_StartBaking)
      {
         m_StartBaking = false;
         m_Animator.SetTrigger("Bake");
         // Stops the opening sound before the AudioSource's baking sound plays. The food's
         // collider stays off until BakeEnded.
         Destroy(m_Audio);
         GetComponent<AudioSource>().Play();
         m_Current.GetComponent<Collider2D>().enabled = false;
      }

      base.PlayEffects(snapper);
   }
   
   protected override void AddSnapDelegate(Snapper snapper)
   {
      // While cooking no delegate is added, so the oven stays closed to new food.
      if (!m_Cooking)
      {
         base.AddSnapDelegate(snapper);
         m_Animator.SetTrigger("TongueOut");
         m_Audio = SoundManager.CreateAudio(CastleSounds.Floor2.BakeryOpen, 0, false, transform);
      }
   }

   protected override void RemoveSnapDelegate(Snapper snapper)
   {
      base.RemoveSnapDelegate(snapper);
      
      // The base always removes the delegate, but the closing animation and sound are skipped
      // during a bake.
      if (!m_Cooking)
      {
         m_Animator.SetTrigger("TongueIn");
         Destroy(m_Audio);
         m_Audio = SoundManager.CreateAudio(CastleSounds.Floor2.BakeryClose, 0, false, transform);
      }
   }

   public void ObjectSwap()
   {
      for (int i = 0; i < m_Changables.Length; i++)
      {
         // Matches recipes by the current food's object name. The matching food is released from
         // slot 0 and destroyed, and the next output is created through KepyklaIC, snapped in and
         // kept unclickable.
         if (m_Changables[i].IsInputEqual(m_Current.name))
         {
            ReleaseWrapper(m_SnappedObjects[0]);
            Destroy(m_Current.gameObject);
            
            m_NewObj = GetComponent<KepyklaIC>().KepyklaCreateObject(m_Changables[i].GetOuput());

            SnapWrapper(m_NewObj.GetComponent<Snapper>());
            
            m_NewObj.GetComponent<Collider2D>().enabled = false;
         }
      }
   }

   public void BakeEnded()
   {
      // m_NewObj is only set by ObjectSwap; food that matched no recipe stays and is unlocked.
      m_Cooking = false;
      if (m_NewObj == null)
         m_NewObj = m_Current.gameObject;
      m_NewObj.GetComponent<Collider2D>().enabled = true;
      m_NewObj = null;
   }

   public void ReleaseSmoke()
   {
      m_FireParticles.Play();
      m_SmokeParticles.ForEach(x => x.Play());
   }
   
   public void ReleaseSmokeMinor()
   {
      m_SmokeParticles.ForEach(x => x.Play());
      SoundManager.CreateAudio(CastleSounds.Floor2.BakeryWhistle, 0, false, transform);
   }

   public void ClickWrapper()
   {
      if (!m_Cooking)
      {
         m_Animator.SetTrigger("Click");
      }
   }

   public override void ApplyState(string json)
   {
      base.ApplyState(json);
      // A restored state with food in slot 0 shows the open pose.
      if (m_SnappedObjects[0] != null)
      {
         m_Animator.SetTrigger("TongueOut");
      }
   }

   public override void InitComponents()
   {
      base.InitComponents();
      
      m_Components.Add(1, GetComponent<Animator>());
   }
}
