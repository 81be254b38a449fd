/*
 * GetSingleUI returns the object cached for a UIType. It builds a new one only when there is none
 * or the cached one was destroyed (Unity's == makes a destroyed object equal null): it loads the
 * prefab at Path from Resources, instantiates it under Canvas, renames it to Name and caches it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MoleMole
{
    /// <summary>
    /// Builds each view once, under the object tagged Canvas, and keeps it.
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        private Dictionary<UIType, GameObject> _UIDict = new Dictionary<UIType, GameObject>();

        public GameObject GetSingleUI(UIType uiType)
        {
            GameObject ui;
            if (_UIDict.TryGetValue(uiType, out ui) && ui != null)
            {
                return ui;
            }
            Transform canvas = GameObject.FindGameObjectWithTag("Canvas").transform;
            ui = GameObject.Instantiate(Resources.Load<GameObject>(uiType.Path), canvas);
            ui.name = uiType.Name;
            _UIDict[uiType] = ui;
            return ui;
        }
    }
}
