/*
 * Concrete pooled scroll list of weekly rank rows; it adds no behaviour.
 */
using UnityEngine;
using PelbeLor.Library;
using UnityEngine.UI;

public class UIWeeklyRankList : PooledScrollRect<UIWeeklyRankData, UIWeeklyRankItem> 
{
}
