/*
 * Opens and closes UI views found under a tagged content object, keeping a stack of the views
 * currently shown. Init, run in Awake, maps each ViewIndex to a name and caches views already
 * present in the scene. ShowView and GetController look a view up by name, loading and caching a
 * prefab from Resources when it is absent, so each view has one instance. ShowView also activates
 * the view and pushes it; HideView pops the newest, and HideAllView deactivates every cached view
 * and clears the stack.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewManager : SingletonMono<ViewManager>
{
    /// <summary>
    /// Shown views in order of display; the last entry is the topmost and is what HideView closes.
    /// </summary>
    public IList<GameObject> currentViews;

    /// <summary>
    /// Parent of all views, found by the "ViewContent" tag; every view is looked up or instantiated
    /// under it.
    /// </summary>
    private GameObject _viewContent;
    /// <summary>
    /// Indexed by (int)ViewIndex, so ViewIndex values must run from 0 without gaps.
    /// </summary>
    private IList<string> _ViewNameList;
    /// <summary>
    /// Name-to-instance cache, filled from scene children in Init and from prefabs on first
    /// request.
    /// </summary>
    private IDictionary<string, GameObject> _ViewDictionary;

    public ViewManager()
    {
    }

    private void Awake()
    {
        // Lookup tables must exist before ShowView or GetController is called.
        Init();
    }

    private void Init()
    {
        currentViews = new List<GameObject>();
        _viewContent = GameObject.FindGameObjectWithTag("ViewContent");
        // Sized by the ViewIndex member count; each new member needs a name assignment below.
        _ViewNameList = new string[System.Enum.GetValues(typeof(ViewIndex)).Length];
        _ViewNameList[(int)ViewIndex.TopView] = "TopView";
        _ViewNameList[(int)ViewIndex.StageSelectView] = "StageSelectView";
        _ViewNameList[(int)ViewIndex.LevelSelectView] = "LevelSelectView";
        _ViewNameList[(int)ViewIndex.Howto] = "HowtoView";
        _ViewNameList[(int)ViewIndex.ReviewView] = "ReviewView";
        _ViewNameList[(int)ViewIndex.PopupView] = "PopupView";

        _ViewDictionary = new Dictionary<string, GameObject>();
        foreach (var viewName in _ViewNameList)
        {
            // Views absent from the scene are left uncached here and loaded on demand later.
            var viewTran = _viewContent.transform.FindChild(viewName);
            if (viewTran != null)
            {
                _ViewDictionary.Add(viewName, viewTran.gameObject);
            }
        }
    }

    public BaseViewController ShowView(ViewIndex vIndex, object parameter = null)
    {
        GameObject tObj;
        // An uncached view is instantiated from "Prefab/View/<name>" under the content object and
        // cached, so later calls reuse it.
        if (!_ViewDictionary.ContainsKey(_ViewNameList[(int)vIndex]))
        {
            tObj =
                _viewContent.AddChild(Resources.Load("Prefab/View/" + _ViewNameList[(int)vIndex]) as GameObject);
            _ViewDictionary.Add(_ViewNameList[(int)vIndex], tObj);
        }
        else
        {
            tObj = _ViewDictionary[_ViewNameList[(int)vIndex]];

        }
        var controller = tObj.GetComponent<BaseViewController>();
        // A null parameter selects the parameterless Show; anything else is passed to
        // Show(parameter).
        if (parameter == null)
        {
            controller.Show();
        }
        else
        {
            controller.Show(parameter);
        }

        tObj.SetActive(true);
        // Added even if already listed, so a view shown twice needs two HideView calls to leave
        // the stack.
        currentViews.Add(tObj);

        return controller;
    }

    /// <summary>
    /// Same lookup and on-demand load as ShowView, but the view is not shown, activated or pushed.
    /// </summary>
    public BaseViewController GetController(ViewIndex vIndex)
    {
        GameObject tObj;
        if (!_ViewDictionary.ContainsKey(_ViewNameList[(int)vIndex]))
        {
            tObj =
                _viewContent.AddChild(Resources.Load("Prefab/View/" + _ViewNameList[(int)vIndex]) as GameObject);
            _ViewDictionary.Add(_ViewNameList[(int)vIndex], tObj);
        }
        else
        {
            tObj = _ViewDictionary[_ViewNameList[(int)vIndex]];

        }

        var controller = tObj.GetComponent<BaseViewController>();
        return controller;
    }

    public void HideView()
    {
        // On an empty stack the index is -1, and the list indexer throws
        // ArgumentOutOfRangeException.
        currentViews[currentViews.Count - 1].SetActive(false);
        currentViews.RemoveAt(currentViews.Count - 1);
    }

    public void HideAllView()
    {
        // Deactivates every cached view, including ones never pushed onto currentViews.
        foreach (var key in _ViewDictionary.Keys)
        {
            _ViewDictionary[key].SetActive(false);
        }
        for (var i = 0; i< currentViews.Count; ++i)
        {
            currentViews.RemoveAt(i);
        }
        currentViews = null;
        // The stack ends empty because it is replaced by a new list.
        currentViews = new List<GameObject>();
    }
}
