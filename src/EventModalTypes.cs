/*
 * Declares a generic SetData contract for receivers, and a struct that groups grid padding, cell
 * size and spacing.
 */
using UnityEngine;

// 處理資料更新的 Modal 標準介面
public interface IModalDataReceiver<TData>
{
	void SetData( TData data );
}

// 客製化資料結構
public struct GridInfo{
	public RectOffset		padding;
	public Vector2			cellSize;
	public Vector2			spacing;

}
