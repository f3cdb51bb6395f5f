// Stand-in for the scroll-view grid library (frame8...GridView): one cell per item made from the
// cell prefab under the content, and an update call for each on Refresh. No scrolling or
// recycling.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace frame8.ScrollRectItemsAdapter.Util.GridView
{
    [Serializable]
    public class GridParams
    {
        public RectTransform content;
        public RectTransform cellPrefab;
    }

    /// <summary>
    /// root is the cell; views is its first child, the root of the cell's views.
    /// </summary>
    public abstract class CellViewsHolder
    {
        public RectTransform root;
        public RectTransform views;
        public int ItemIndex;

        public virtual void CollectViews()
        {
        }
    }

    public abstract class GridAdapter<TParams, TCellVH> : MonoBehaviour where TParams : GridParams where TCellVH : CellViewsHolder, new()
    {
        public TParams _Params;
        List<TCellVH> cells = new List<TCellVH>();

        public int _CellsCount { get; set; }

        public void Refresh()
        {
            while (cells.Count < _CellsCount)
            {
                RectTransform root = Instantiate(_Params.cellPrefab, _Params.content);
                root.name = _Params.cellPrefab.name;
                TCellVH holder = new TCellVH { root = root, views = (RectTransform)root.GetChild(0), ItemIndex = cells.Count };
                holder.CollectViews();
                cells.Add(holder);
            }
            foreach (TCellVH holder in cells)
            {
                UpdateCellViewsHolder(holder);
            }
        }

        protected abstract void UpdateCellViewsHolder(TCellVH viewsHolder);
    }
}
