/*
 * Base for scroll spawners: subclasses set scrollController and handlerType and override the
 * hooks, while SetActive only stores the isActive flag their Update checks.
 */
using UnityEngine;

public class ScrollHandler
{
	protected ScrollController scrollController;
	
	protected bool isActive;

	public ScrollItemType handlerType;

    public ScrollHandler()
	{

	}
	
	public virtual void Init()
	{

	}
	
	public virtual void OutsideScreen(ScrollItem item)
	{
		
	}
	
	public virtual void Update()
	{
		
	}
	
	public virtual void SetActive(bool active)
	{
		isActive = active;
	}
}
