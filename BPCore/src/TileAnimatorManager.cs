/*
 * Maps a tile kind, colour and count to one of the animator controllers assigned in the inspector,
 * for use by the singleton. Initialize fills the dictionary from the serialized fields and must
 * run before GetAnimator. Each combination is packed into a single integer key. Lookups that find
 * no entry, or find an entry whose field was left unassigned, fall back to the plain normal-tile
 * controller.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library;

public class TileAnimatorManager : TMonoSingleton<TileAnimatorManager>
{
   public RuntimeAnimatorController m_normalTileAnimator;
   public RuntimeAnimatorController m_normalMyMelodyAnimator;
   public RuntimeAnimatorController m_normalKeroppiAnimator;
   public RuntimeAnimatorController m_normalTuxedoSamAnimator;
   public RuntimeAnimatorController m_normalXOAnimator;
   public RuntimeAnimatorController m_normalPurinAnimator;
   public RuntimeAnimatorController m_normalKittyAnimator;
   public RuntimeAnimatorController m_conveyorBeltHorizontalAnimator;
   public RuntimeAnimatorController m_conveyorBeltVerticalAnimator;
   public RuntimeAnimatorController m_conveyorBeltCornerAnimator;
   public RuntimeAnimatorController m_normalLightObjectAnimator;
   public RuntimeAnimatorController m_colorLightObjectKeroppiAnimator;
   public RuntimeAnimatorController m_colorLightObjectKittyAnimator;
   public RuntimeAnimatorController m_colorLightObjectMyMelodyAnimator;
   public RuntimeAnimatorController m_colorLightObjectPurinAnimator;
   public RuntimeAnimatorController m_colorLightObjectTuxedoSamAnimator;
   public RuntimeAnimatorController m_colorLightObjectXOAnimator;
   public RuntimeAnimatorController m_underlayerBoardAnimator;
   public RuntimeAnimatorController m_multilayeredLightObjectAnimator;
   public RuntimeAnimatorController m_dropObjectPurinAnimator;

   /// <summary>
   /// Filled only by Initialize. Because Dictionary.Add throws ArgumentException on a duplicate
   /// key, running Initialize a second time on the same dictionary throws.
   /// </summary>
   public Dictionary<int, RuntimeAnimatorController> m_animatorDictionary = new Dictionary<int, RuntimeAnimatorController>();

   /// <summary>
   /// Packs the key as kind*10000 + color*100 + count; for example, kind 2, color 3 and count 5
   /// give 20305. Keys stay distinct only while count is below 100 and color is below 100; larger
   /// values spill into the next field.
   /// </summary>
   private int GetAnimatorKey(TileKind kind, TileColorInfo color = TileColorInfo.none, int count = 0)
   {
      return (int)kind * 10000 + (int)color * 100 + count;
   }

   override public void Destroy()
   {
   }

   /// <summary>
   /// Several keys can share one controller. The conveyor-belt counts 0–1 map to horizontal, 2–3 to
   /// vertical and 4–11 to corner, and the portal variant has only counts 0–3. The three
   /// multilayered counts share one controller, and all six drop-object colours share one
   /// controller.
   /// </summary>
   override public void Initialize()
   {
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.normal, TileColorInfo.none, 0), m_normalTileAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.normal, TileColorInfo.Light, 0), m_normalKittyAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.normal, TileColorInfo.Wind, 0), m_normalKeroppiAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.normal, TileColorInfo.Fire, 0), m_normalMyMelodyAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.normal, TileColorInfo.Ground, 0), m_normalPurinAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.normal, TileColorInfo.Water, 0), m_normalTuxedoSamAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.normal, TileColorInfo.Dark, 0), m_normalXOAnimator);

      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBelt, TileColorInfo.none, 0), m_conveyorBeltHorizontalAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBelt, TileColorInfo.none, 1), m_conveyorBeltHorizontalAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBelt, TileColorInfo.none, 2), m_conveyorBeltVerticalAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBelt, TileColorInfo.none, 3), m_conveyorBeltVerticalAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBelt, TileColorInfo.none, 4), m_conveyorBeltCornerAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBelt, TileColorInfo.none, 5), m_conveyorBeltCornerAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBelt, TileColorInfo.none, 6), m_conveyorBeltCornerAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBelt, TileColorInfo.none, 7), m_conveyorBeltCornerAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBelt, TileColorInfo.none, 8), m_conveyorBeltCornerAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBelt, TileColorInfo.none, 9), m_conveyorBeltCornerAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBelt, TileColorInfo.none, 10), m_conveyorBeltCornerAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBelt, TileColorInfo.none, 11), m_conveyorBeltCornerAnimator);

      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBeltPortal, TileColorInfo.none, 0), m_conveyorBeltHorizontalAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBeltPortal, TileColorInfo.none, 1), m_conveyorBeltHorizontalAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBeltPortal, TileColorInfo.none, 2), m_conveyorBeltVerticalAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ConveyorBeltPortal, TileColorInfo.none, 3), m_conveyorBeltVerticalAnimator);

      m_animatorDictionary.Add(GetAnimatorKey(TileKind.NormalLightObject, TileColorInfo.none, 0), m_normalLightObjectAnimator);

      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ColorLightObject, TileColorInfo.Light, 0), m_colorLightObjectKittyAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ColorLightObject, TileColorInfo.Wind, 0), m_colorLightObjectKeroppiAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ColorLightObject, TileColorInfo.Fire, 0), m_colorLightObjectMyMelodyAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ColorLightObject, TileColorInfo.Ground, 0), m_colorLightObjectPurinAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ColorLightObject, TileColorInfo.Water, 0), m_colorLightObjectTuxedoSamAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.ColorLightObject, TileColorInfo.Dark, 0), m_colorLightObjectXOAnimator);

      m_animatorDictionary.Add(GetAnimatorKey(TileKind.UnderlayerBoard, TileColorInfo.none, 0), m_underlayerBoardAnimator);

      m_animatorDictionary.Add(GetAnimatorKey(TileKind.MultilayeredLightObject, TileColorInfo.none, 0), m_multilayeredLightObjectAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.MultilayeredLightObject, TileColorInfo.none, 1), m_multilayeredLightObjectAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.MultilayeredLightObject, TileColorInfo.none, 2), m_multilayeredLightObjectAnimator);
      
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.DropObject, TileColorInfo.Ground, 0), m_dropObjectPurinAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.DropObject, TileColorInfo.Water, 0), m_dropObjectPurinAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.DropObject, TileColorInfo.Fire, 0), m_dropObjectPurinAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.DropObject, TileColorInfo.Wind, 0), m_dropObjectPurinAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.DropObject, TileColorInfo.Light, 0), m_dropObjectPurinAnimator);
      m_animatorDictionary.Add(GetAnimatorKey(TileKind.DropObject, TileColorInfo.Dark, 0), m_dropObjectPurinAnimator);
   }

   /// <summary>
   /// Uses the indexer, so it throws KeyNotFoundException if Initialize has not run. It returns
   /// null if the normal-tile field was left unassigned.
   /// </summary>
   private RuntimeAnimatorController GetDefaultTileAnimator()
   {
      return m_animatorDictionary[GetAnimatorKey(TileKind.normal, TileColorInfo.none, 0)];
   }

   /// <summary>
   /// Falls back twice: first when the key is missing, for example ConveyorBelt count 12, and then
   /// when the stored controller is null. The result can still be null when the default field
   /// itself is unassigned.
   /// </summary>
   public RuntimeAnimatorController GetAnimator(TileKind kind, TileColorInfo color = TileColorInfo.none, int count = 0)
   {
      RuntimeAnimatorController animator = null;
      if (!m_animatorDictionary.TryGetValue(GetAnimatorKey(kind, color, count), out animator))
      {
         animator = GetDefaultTileAnimator();
      }

      if (animator == null)
      {
         animator = GetDefaultTileAnimator();
      }

      return animator;
   }
}
