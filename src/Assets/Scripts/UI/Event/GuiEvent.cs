/*
 * Turns Unity event-system callbacks into C# events. Each override raises its matching event with
 * this component's GameObject and the event data, but only if the event has subscribers. The onGui
 * extension returns the existing component or adds one. No override calls the base method, so
 * entries in EventTrigger's triggers list do not run for these events.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class GuiEvt : EventTrigger
{
    public GuiEvt()
    {
    }

    //开始拖动
    public event Action<GameObject, PointerEventData> dragStart;
    //拖动中
    public event Action<GameObject, PointerEventData> drag;
    //拖放开始
    public event Action<GameObject, PointerEventData> drop;
    //拖动结束
    public event Action<GameObject, PointerEventData> dragEnd;
    //点击开始/结束
    public event Action<GameObject, PointerEventData> click;
    //点击开始
    public event Action<GameObject, PointerEventData> clickDown;
    //点击进入(滑动)
    public event Action<GameObject, PointerEventData> enter;
    //点击离开(滑动)
    public event Action<GameObject, PointerEventData> exit;
    //点击结束
    public event Action<GameObject, PointerEventData> clickUp;
    //滑动
    public event Action<GameObject, PointerEventData> scroll;
    //选中
    public event Action<GameObject, BaseEventData> select;
    //更新选中
    public event Action<GameObject, BaseEventData> updateSelected;

    // Clear click delegate
    public void Clear()
    {
        // Removes every click subscriber at once; the other events keep theirs.
        click = null;
    }

    // Click delegate empty or not
    public bool IsEmpty()
    {
        // Checks click only; subscribers to the other events are not considered.
        return click == null;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // An event with no subscribers is null, so each handler checks for null before raising it.
        if (dragStart != null)
            dragStart(gameObject, eventData);
    }
    public override void OnDrag(PointerEventData eventData)
    {
        if (drag != null)
            drag(gameObject, eventData);
    }
    public override void OnDrop(PointerEventData eventData)
    {
        if (drop != null)
            drop(gameObject, eventData);
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (dragEnd != null)
            dragEnd(gameObject, eventData);
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (click != null)
            click(gameObject, eventData);
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (clickDown != null)
            clickDown(gameObject, eventData);
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (enter != null)
            enter(gameObject, eventData);
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (exit != null)
            exit(gameObject, eventData);
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        if (clickUp != null)
            clickUp(gameObject, eventData);
    }
    public override void OnScroll(PointerEventData eventData)
    {
        if (scroll != null)
            scroll(gameObject, eventData);
    }
    public override void OnSelect(BaseEventData eventData)
    {
        if (select != null)
            select(gameObject, eventData);
    }
    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (updateSelected != null)
            updateSelected(gameObject, eventData);
    }

}
