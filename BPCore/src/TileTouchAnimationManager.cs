/*
 * Presses the tiles of a matched group while the player holds the mouse button on one of them.
 * Update tracks the collider under the pointer and adds up hold time on it. Once the hold reaches
 * m_actionTime, it calls PressNewTiles to set the Pressed animator flag on the group, and
 * ReleasePreviousTiles clears that flag. m_animators keeps the pressed animators between frames
 * and is the state both helpers change.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileTouchAnimationManager : MonoBehaviour
{
    Collider2D prevCollider;
    public float m_totalMouseOverTime;
    List<Animator> m_animators = new List<Animator>();
    /// <summary>
    /// Seconds the pointer must stay on one collider; at 60 frames per second the default 0.5 takes
    /// about 30 frames.
    /// </summary>
    public float m_actionTime = 0.5f;

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.Instance.Inputable ||
            GameManager.Instance.GameState != GameState.Playing)
        {
            ReleasePreviousTiles();
            return;
        }
        Vector3 mousePosition = Vector3.zero;

        if( BPUtillity.IsPointerOverUIObject() )
        {
            ReleasePreviousTiles();
            return;
        }

        if ( !Input.GetMouseButton(0) )
        {
            m_totalMouseOverTime = 0f;
            prevCollider = null;
            ReleasePreviousTiles();
            return;
        }

        mousePosition = Input.mousePosition;

        Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(mousePosition);
        Collider2D currentCollider = Physics2D.OverlapPoint(mouseWorldPos);

        if (prevCollider == null && currentCollider == null)
            return;

        if (currentCollider != null)
        {
            // The timer stops growing once it reaches the threshold, so it stays bounded while the
            // button is held.
            if (m_totalMouseOverTime < m_actionTime)
            {
                m_totalMouseOverTime += Time.deltaTime;
            }

            // Sliding onto a different collider restarts the hold, so the new tile needs a full
            // m_actionTime of its own.
            if (currentCollider != null && prevCollider != null && currentCollider != prevCollider)
            {
                m_totalMouseOverTime = 0f;
                ReleasePreviousTiles();
                prevCollider = currentCollider;
                return;
            }

            if (m_totalMouseOverTime >= m_actionTime)
            {
                Animator anim = currentCollider.GetComponent<Animator>();
                if (anim)
                {
                    // Skips the press when this animator is already pressed, so holding does not
                    // release and re-press the group every frame.
                    if (!m_animators.Contains(anim))
                    {
                        ReleasePreviousTiles();
                        PressNewTiles(anim);
                    }
                }
                else
                {
                    m_totalMouseOverTime = 0f;
                    ReleasePreviousTiles();
                }
            }
        }
        else
        {
            m_totalMouseOverTime = 0f;
            ReleasePreviousTiles();
        }
        prevCollider = currentCollider;
    }

    void PressNewTiles(Animator newAnimator)
    {
        TileView tv = newAnimator.GetComponent<TileView>();
        if (tv == null)
            return;

        List<Tile> matchedTileList = null;
        foreach( List<Tile> aMatchedList in GameManager.Instance.m_tileBoard.MatchedList )
        {
            // Only the first matched list holding the touched tile's column and row is used.
            var tile = aMatchedList.Find( t => t.m_column == tv.column && t.m_row == tv.row );
            if (tile != null)
            {
                matchedTileList = aMatchedList;
                break;
            }
        }

        if (matchedTileList == null || matchedTileList.Count == 0)
            return;

        foreach(Tile aTile in matchedTileList)
        {
            // Tiles with a fixing wrapper stay unpressed and are not tracked.
            if (GameManager.Instance.HasFixingWrapper(aTile))
                continue;

            Animator animator = aTile.m_linkedGameObject.GetComponent<Animator>();
            animator.SetBool("Pressed", true);
            m_animators.Add(animator);
        }
    }

    void ReleasePreviousTiles()
    {
        if (m_animators.Count == 0)
            return;

        foreach(Animator anim in m_animators)
            anim.SetBool("Pressed", false);

        m_animators.Clear();
    }
}
