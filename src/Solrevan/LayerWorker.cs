/*
 * Holds per-object layering data for LayerController. At Start it snapshots each child renderer's
 * sortingOrder and sorting layer name, including inactive renderers. SetTemp__OrderInLayer sets
 * every recorded renderer to its default plus an offset, and ReturnDefault__OrderInLayer restores
 * the snapshot. The flags tell the controller which group the object belongs to, and the
 * controller rewrites the hierarchy fields on every refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Solrevan
{
    public class LayerWorker : MonoBehaviour
    {
        [Serializable]
        public class OrdersLayerParams
        {
            public int defaultOrderInLayer;               //default OL
            public Renderer currentSprite;                //spriteRenderer
            public string defaultSortingLayerName;
        }

        public bool ignore;
        public bool lower;
        public bool upper;
        /// <summary>
        /// Orders workers within the lower and upper groups, ascending.
        /// </summary>
        public int lowerUpperPosition;
        /// <summary>
        /// These fields and both lists are cleared and rebuilt by LayerController on every refresh,
        /// so edits to them are overwritten.
        /// </summary>
        public bool iAmChild;

        public List<LayerWorker> list_MyChilds = new List<LayerWorker>();

        public List<LayerWorker> list_MyParents = new List<LayerWorker>();

        public List<OrdersLayerParams> list_defaultOrderParams = new List<OrdersLayerParams>();

        /// <summary>
        /// Gates SetTemp__OrderInLayer only; ReturnDefault__OrderInLayer ignores it.
        /// </summary>
        bool isAllowedChangeLayer = true;

        private void Start()
        {
            // Nested workers' renderers land in this list too. The parent's offset is applied to
            // them first, and then the child's own later call overwrites it.
            Renderer[] rens = GetComponentsInChildren<Renderer>(true);
            foreach (var item in rens)
            {
                OrdersLayerParams olp = new OrdersLayerParams();
                olp.currentSprite = item;
                olp.defaultOrderInLayer = item.sortingOrder;
                olp.defaultSortingLayerName = item.sortingLayerName;
                list_defaultOrderParams.Add(olp);
            }

            
        }

        public void ReturnDefault__OrderInLayer()
        {
            foreach (var item in list_defaultOrderParams)
            {
                // Destroyed renderers fail the Unity bool check and are skipped.
                if(item.currentSprite)
                    item.currentSprite.sortingOrder = item.defaultOrderInLayer;
            }
        }

        public void SetTemp__OrderInLayer(int _layerStep)
        {
            if (isAllowedChangeLayer)
            {
                foreach (var item in list_defaultOrderParams)
                {
                    if (item.currentSprite == null)
                        continue;
                    // A renderer with default order 2 at offset 3000 gets 3002.
                    item.currentSprite.sortingOrder = item.defaultOrderInLayer + _layerStep;
                }
            }

        }


        /// <summary>
        /// Records renderers added since Start. A renderer's current sortingOrder becomes its
        /// default, so any offset it already carries is kept as part of that default. Entries for
        /// destroyed renderers stay in the list and are skipped by the null checks.
        /// </summary>
        public void CheckForNewItems()
        {
            List<OrdersLayerParams> templ = new List<OrdersLayerParams>();

            Renderer[] rens = GetComponentsInChildren<Renderer>(true);

            foreach (var item in rens)
            {
                bool isNew = true;
                
                foreach (var item2 in list_defaultOrderParams)
                {
                    if (item2.currentSprite == item)
                        isNew = false;
                }

                if(isNew)
                {
                    OrdersLayerParams olp = new OrdersLayerParams();
                    olp.currentSprite = item;
                    olp.defaultOrderInLayer = item.sortingOrder;
                    olp.defaultSortingLayerName = item.sortingLayerName;
                    templ.Add(olp);
                }

            }

            foreach (var item in templ)
            {
                list_defaultOrderParams.Add(item);
            }
        }



    }
}
