/*
 * Base for modal dialogs that adds a close button, a clickable blocker background and escape or
 * back handling. Data refreshes asked for with UpdateData are deferred and run once in the next
 * Update. The dialog is non-interactive from the start of showing until the show completes, and
 * again from the start of hiding.
 */
using UnityEngine;
using System;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using elbeRo.UI.UGUI;
using elbeRo.UI;

namespace HorseHotel.UI.Dialogs
{
public abstract class AbstractDialog<T> : AbstractModalDialog<T> where T : MonoBehaviour, ISingleton, IModalDialog 
{
    [SerializeField, Tooltip("The background, if a widget component is attached it will fade in and out\nif a box collider is attached it will close the dialog when being  clicked")]
    private GameObject blocker;

    [SerializeField] protected GameObject closeButton; 
    
    // To only update data once after the ShowDialog method 
    private bool updateData = false;
    

    protected AbstractDialog()
    {

    }
    
    protected override void OnAwake()
    {
        base.OnAwake();
        if(closeButton)
        {
            UGUIEventListener.Get(closeButton).onPointerClick += HandleCloseButtonClickedEvent;
        }

        if(blocker)
        {
            UGUIEventListener.Get(blocker).onPointerClick += HandleBlockerClickedEvent;
        }

        // Each dialog deactivates itself once its listeners are wired, so it stays hidden until it
        // is shown.
        this.cachedGameObject.SetActive(false);
    }

    protected override void Update()
    {
        // Several UpdateData calls in one frame collapse into a single UpdateDataInternal call.
        if(updateData)
        {
            this.updateData = false;
            this.UpdateDataInternal();
        }

        // Escape and the Cancel button act only when UseBackButton is true. They are routed
        // through HandleEscapeEvent, so subclasses can change what they do.
        if( UnityEngine.Input.GetKeyUp(KeyCode.Escape) ||  UnityEngine.Input.GetButtonUp("Cancel"))
        {
            if(UseBackButton)
            {
                HandleEscapeEvent();        
            }
        }
    }

    protected override bool ShowInternal(Action onHide = null, Action onCompleted = null)
    {
        this.SetInteractable(false);
        return base.ShowInternal(onHide, () => {
            SetInteractable(true);
            if(onCompleted != null)
            {
                onCompleted();
            }
        });
    }
    
    public override bool Hide(Action onComplete = null)
    {
        this.SetInteractable(false);
        return base.Hide(onComplete);
    }


    public sealed override void UpdateData()
    {
        updateData = true;     
    }
    
    protected abstract void UpdateDataInternal();
    
    protected virtual void HandleBlockerClickedEvent(GameObject go)
    {
        PerformDefaultAction();
    }

    protected virtual void HandleCloseButtonClickedEvent(GameObject go)
    {
        PerformDefaultAction();
    }

    /// <summary>
    /// Simulates a click on the close button, or on the blocker when there is no close button.
    /// Escape therefore goes through the same click handlers, including any subclass overrides.
    /// </summary>
    protected virtual void HandleEscapeEvent()
    {
        if (closeButton)
        {
            UGUIEventListener.Get(closeButton).OnPointerClick(null);
        }
        else if(blocker)
        {
            UGUIEventListener.Get(blocker).OnPointerClick(null);
        }
    }
}

}
