/*
 * Keeps a registry of UIElements and the roots among them. Each LateUpdate, in edit mode too, it
 * prunes null entries and lays out the tree from every root down. UpdateElement registers an
 * element and syncs its links: it is dropped from its previous parent's children, then either
 * listed as a root or reparented under its parent's transform and added to that parent's
 * childrens.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UIManager : MonoSingleton<UIManager> 
{
	List<UIElement> allElements = new List<UIElement>();
	List<UIElement> rootElements = new List<UIElement>();

    protected override void Init()
    {
        base.Init();  
    }
	
    void Start() 
	{
		
	}
	
	void LateUpdate()
	{
		UpdateHierarchy();
	}
	
	public void UpdateHierarchy()
	{
		// Walks backwards so RemoveAt does not skip the next entry.
		for (int i = allElements.Count - 1; i >= 0; i--)
		{
			if (allElements[i] == null)
			{
				rootElements.Remove(allElements[i]);
				if (allElements[i].parent != null) allElements[i].parent.childrens.Remove(allElements[i]);
				allElements.RemoveAt(i);
			}
		}

		for (int i = 0; i < rootElements.Count; i++)
		{
			rootElements[i].UpdateElement();
		}
	}
	
	public void UpdateElement(UIElement el)
	{
		if (!allElements.Contains(el))
		{
			allElements.Add(el);			
		}

        if (el.prevParent != null && el.prevParent.childrens.Contains(el))
        {
            el.prevParent.childrens.Remove(el);
        }
		
		if (el.parent == null)
		{
			if (!rootElements.Contains(el))
			{
				rootElements.Add(el);
			}
		}
		else
		{
			// SetParent with default arguments keeps the world position.
			el.transform.SetParent(el.parent.transform);
			
			if (rootElements.Contains(el))
			{
				rootElements.Remove(el);
			}
			
			if (!el.parent.childrens.Contains(el))
			{
				el.parent.childrens.Add(el);
			}
		}		
	}
}
