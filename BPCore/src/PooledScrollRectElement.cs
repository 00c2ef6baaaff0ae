using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of a PooledScrollRect. One row object is bound to many entries as the list scrolls.
/// </summary>
public abstract class PooledScrollRectElement<TData> : MonoBehaviour
{
	/// <summary>
	/// Binds the row to allData[placement].
	/// </summary>
	public abstract void Setup(int placement, List<TData> allData);
}
