/*
 * Caches the renderers of a spawned character object and applies sorting, animation, tint and
 * shadow to it. Initialize must run first: it looks up the skeleton, sprite, name pivot and shadow
 * children by fixed paths. The other methods use whichever renderers it found, preferring the
 * skeleton over the sprite.
 */
using BPCore.BattleDefine;
using BPCore.Unity.Utility;
using PelbeLor.Library;
using UnityEngine;

public class DragonGameObject : MonoBehaviour
{
    public int DragonID;


    public MeshRenderer MeshRenderer;
    public Spine.Unity.SkeletonAnimation SkeletonData;

    public SpriteRenderer SpriteRenderer;

    public Transform NamePivot;

    public SpriteRenderer ShadowRenderer;

    public void Initialize(int dragonID)
    {
        DragonID = dragonID;

        var skeletonAnim = transform.Find("CharacterPivot/SkeletonData");
        if (skeletonAnim != null)
        {
            SkeletonData = skeletonAnim.GetComponent<Spine.Unity.SkeletonAnimation>();
            MeshRenderer = skeletonAnim.GetComponent<MeshRenderer>();
        }

        var sprite = transform.Find("SpritePivot/Sprite");
        if (sprite != null)
        {
            SpriteRenderer = sprite.GetComponent<SpriteRenderer>();
        }

        NamePivot = transform.Find("NamePivot");

        // Unlike the other lookups this one is unguarded, so every object passed through
        // Initialize needs a Shadow child.
        ShadowRenderer = transform.Find("Shadow").GetComponent<SpriteRenderer>();
    }

    public void SetSortingLayerOrder(int order, string layerName = "")
    {
        // Only one body renderer is set: the skeleton mesh when both skeleton parts exist,
        // otherwise the sprite. An empty layerName keeps each renderer's current layer.
        if (SkeletonData != null && MeshRenderer != null)
        {
            if (!string.IsNullOrEmpty(layerName))
            {
                MeshRenderer.sortingLayerName = layerName;
            }
            MeshRenderer.sortingOrder = order;
        }
        else if (SpriteRenderer != null)
        {
            if (!string.IsNullOrEmpty(layerName))
            {
                SpriteRenderer.sortingLayerName = layerName;
            }
            SpriteRenderer.sortingOrder = order;
        }

        if (!string.IsNullOrEmpty(layerName))
        {
            ShadowRenderer.sortingLayerName = layerName;
        }
        ShadowRenderer.sortingOrder = order;
    }

    public void PlayAnimation(string animationName)
    {
        if (SkeletonData != null)
        {
            // Re-initializing with overwrite resets the skeleton before the new looping animation
            // is assigned.
            SkeletonData.Initialize(true);
            SkeletonData.loop = true;
            SkeletonData.AnimationName = animationName;
        }
    }
    public void SetTintColor( Color newColor )
    {
        if( SpriteRenderer != null)
        {
            SpriteRenderer.color = newColor;
        }
    }

    public void SetShadow( bool isOn )
    {
        ShadowRenderer.gameObject.SetActive(isOn);
    }
}
