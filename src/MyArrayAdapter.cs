/*
 * Maps each integer in a list to a scrolling list cell, choosing one of four prefabs on the screen
 * by data index and writing the integer into the cell's label1. GetModelType and GetContainer
 * repeat the same index rules, so a change to one must be mirrored in the other.
 */
using System.Collections.Generic;
using UnityEngine;

using Seltalio.UI;

/// <summary>
/// データ配列とスクロールビューをアサインしないといけない。
/// </summary>
public class MyArrayAdapter : ArrayAdapter<int>
{
	const int MODEL_COUNT = 4;

	const int LIST_PREFAB_1 = 0;
	const int LIST_PREFAB_2 = 1;
	const int LIST_PREFAB_3 = 2;
	const int LIST_PREFAB_4 = 3;

	ListTestScreen screen;

	public MyArrayAdapter(List<int> list, ListTestScreen screen) : base(list)
	{
		this.screen = screen;
	}

	/// <summary>
	/// 指定データに対応するセルの、プレハブの種類を返す。
	/// </summary>
	/// <returns>The model type.</returns>
	/// <param name="dataIndex">Data index.</param>
	public override int GetModelType(int dataIndex)
	{
		int modelType = LIST_PREFAB_1;
		
		// Even indices get type 0 and odd ones type 1, then indices 3 and 5 override; e.g. 4 gives
		// 0, 3 gives 2, 5 gives 3.
		if (dataIndex == 0 || dataIndex % 2 == 0)
		{
			modelType = LIST_PREFAB_1;
		}
		else
		{			
			modelType = LIST_PREFAB_2;
		}
		
		if (dataIndex == 3)
		{
			modelType = LIST_PREFAB_3;
		}
		
		if (dataIndex == 5)
		{
			modelType = LIST_PREFAB_4;
		}
		
		return modelType;
	}

	/// <summary>
	/// 指定データに対応するセルを、DataIndex の昇順になるよう返す。
	/// 
	/// 新たにセルを生成するとき、prefab を参照して生成する。
	/// </summary>
	/// <param name="recycledContainer">リサイクルされたセル（被っているやつを舞い戻ってきたものとして）</param>
	/// <param name="dataIndex">欲しいデータのデータ配列におけるインデックス</param>
	/// <param name="isMeasurePass">TRUE のとき、スクロールバーのサイズ変更など、セルの高さ情報を取得するためだけに呼ばれている関数であることを示す。</param>
	public override Container GetContainer (Container recycledContainer, int dataIndex, bool isMeasurePass=false)
	{
		Container container = recycledContainer;

		GameObject Prefab = null;

		ListItemHelper helper;
		
		if (container != null)
		{
			// A recycled container is reused unchanged apart from its label text.
			helper = container.model.GetComponent<ListItemHelper>();
			
			// Recycle したとき（画面外から戻ってきたとき）、セルのデータを、書き換える。
			helper.label1.text = GetItem(dataIndex).ToString();
		}
		else
		{
			// 新しく表示するとき、Model（Prefab）から新規にセルを生成する。
			
			if (dataIndex == 0 || dataIndex % 2 == 0)
			{
				Prefab = screen.ListItemPrefab1;
			}
			else
			{			
				Prefab = screen.ListItemPrefab2;
			}
			
			
			if (dataIndex == 3)
			{
				Prefab = screen.ListItemPrefab3;
			}
			
			if (dataIndex == 5)
			{
				Prefab = screen.ListItemPrefab4;
			}
			

			// The chosen prefab must carry a ListItemHelper, since the label is written right
			// after.
			container = new Container(Prefab);
			
			helper = container.model.GetComponent<ListItemHelper>();
			helper.label1.text = GetItem(dataIndex).ToString();
		}
		
		return container;
	}
}
