/*
 * Sets sortingOrder offsets on registered LayerWorkers, refreshing every updateIntencity seconds
 * or on demand. Workers are sorted by y, highest first, and each unflagged top-level worker gets
 * the next multiple of layerStep. Its nested workers get the steps that follow, so lower objects
 * draw in front. Workers flagged lower get offsets just below -layerStep plus their index, and
 * upper ones offsets past the list count times layerStep. Ignored workers return to their default
 * orders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solrevan;
using System;

namespace Solrevan
{
public class LayerController : MonoBehaviour {
    public static LayerController instance;
    [Header("Интенсивность обновления списка")]
    public float updateIntencity = 0.5F;
    //текущий список
    public List<LayerWorker> list_LayerElements = new List<LayerWorker>();
    //текущее смещение для обоих группы               
    int curDeltaCounter;
    //во сколько можно приходится смещения
    public int layerStep = 1000;
    private void Awake()
    {
        instance = this;
        
    }
    private void Start()
    {
        // Only active workers present at Start are found; later ones must be added through
        // AddNewJustInstWorker.
        foreach (var item in FindObjectsOfType<LayerWorker>())
        {
            list_LayerElements.Add(item);

        }
        StartCoroutine(LayerWork());
    }

    IEnumerator LayerWork()
    {
        while(true)
        {
            ManualLayerRefresh();
            yield return new WaitForSeconds(updateIntencity);
        }
    }


    //Метод обновляет внутренний список
    public void RefreshAllLists_AddNewItems()
    {
        Debug.Log("RefreshAllLists_AddNewItems");
        foreach (var item in list_LayerElements)
        {
            item.CheckForNewItems();
        }
        // Renderers added under existing workers are recorded first, so the refresh also covers
        // them.
        ManualLayerRefresh();
    }

    //Метод добавляет нового юнита в список отображения
    public void AddNewJustInstWorker(LayerWorker _lw)
    {
        list_LayerElements.Add(_lw);
        ManualLayerRefresh();
    }
    public void AddNewJustInstWorker(GameObject _go)
    {
        // A GameObject without a LayerWorker is logged and skipped.
        if(!_go.GetComponent<LayerWorker>())
        {
            Debug.Log("НЕТ ВОРКЕРА");
            return;
        }
        list_LayerElements.Add(_go.GetComponent<LayerWorker>());
        ManualLayerRefresh();
    }
    #region ПРОВЕРКИ
    //Проверка существования объекта
    void RemoveNulls()
    {
        List<LayerWorker> goodWorkers = new List<LayerWorker>();

        foreach (var item in list_LayerElements)
        {
            // Destroyed workers compare equal to null under Unity's equality, so they drop out
            // here.
            if (item == null ) continue;
            goodWorkers.Add(item);
        }

        list_LayerElements = new List<LayerWorker>(goodWorkers);
    }


    #endregion
    //Ручное обновление списка
    public void ManualLayerRefresh()
    {
        RemoveNulls(); //быстрая проверка на наличие удаленных объектов

        #region Инициализация и проверки

        List<LayerWorker> temp_lowers = new List<LayerWorker>();
        List<LayerWorker> temp_uppers = new List<LayerWorker>();

        //СОРТИРОВКА

        list_LayerElements.Sort((LayerWorker us1, LayerWorker us2) => us2.transform.position.y.CompareTo(us1.transform.position.y));

        //обнуление всех
        foreach (var item in list_LayerElements)
        {
            item.iAmChild = false;
            item.list_MyParents.Clear();
            item.list_MyChilds.Clear();
        }

        //полная перепроверка вложенности
        foreach (var item2 in list_LayerElements)
        {
            // GetComponentsInChildren includes the object itself, so it is filtered out, and it
            // finds workers at any depth.
            var childInside = item2.GetComponentsInChildren<LayerWorker>();
            foreach (var item3 in childInside)
            {
                if (item3 != item2)
                {
                    item2.list_MyChilds.Add(item3);
                    item3.iAmChild = true;
                    item3.list_MyParents.Add(item2);
                }
            }
        }
        #endregion
        for (int i = 0; i < list_LayerElements.Count; i++)
        {
            if (!list_LayerElements[i])
                continue;
            // Example with layerStep 1000: A at y 3 with nested worker C, and B at y 1. A gets 0,
            // C gets 1000 and B gets 2000. Nested workers are skipped here because their parent
            // already placed them.
            if (!list_LayerElements[i].ignore
               && !list_LayerElements[i].lower
               && !list_LayerElements[i].upper
               && !list_LayerElements[i].iAmChild)
            {
                //делаем дефолт в нужном смещении /// SetTemp__OrderInLayer
                list_LayerElements[i].SetTemp__OrderInLayer(curDeltaCounter);
                curDeltaCounter += layerStep;

                foreach (var item in list_LayerElements[i].list_MyChilds)
                {
                    item.SetTemp__OrderInLayer(curDeltaCounter);
                    curDeltaCounter += layerStep;
                }
            }
            else if (!list_LayerElements[i].iAmChild)
            {
                list_LayerElements[i].ReturnDefault__OrderInLayer();
                if (list_LayerElements[i].lower) temp_lowers.Add(list_LayerElements[i]);
                if (list_LayerElements[i].upper) temp_uppers.Add(list_LayerElements[i]);
            }
        }

        temp_lowers.Sort((LayerWorker us1, LayerWorker us2) => us1.lowerUpperPosition.CompareTo(us2.lowerUpperPosition));
        //для нижнего списка
        for (int i = 0; i < temp_lowers.Count; i++)
        {
            // Lower offsets differ by 1, not by layerStep. Three lowers get -1000, -999 and -998
            // in ascending lowerUpperPosition.
            temp_lowers[i].SetTemp__OrderInLayer(i - layerStep);
        }

        temp_uppers.Sort((LayerWorker us1, LayerWorker us2) => us1.lowerUpperPosition.CompareTo(us2.lowerUpperPosition));
        //дляя верхнего списка
        for (int i = 0; i < temp_uppers.Count; i++)
        {
            // With 5 workers in the list, uppers get 6000, 7000 and so on.
            temp_uppers[i].SetTemp__OrderInLayer((list_LayerElements.Count + (i + 1)) * layerStep);
        }

        curDeltaCounter = 0;

    }
}
}
