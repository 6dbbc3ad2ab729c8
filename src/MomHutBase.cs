/*
 * Abstract base for clickable huts: subclasses must implement SetClickable and may override the
 * start, purchase and availability hooks.
 */
using UnityEngine;

public abstract class MomHutBase : MonoBehaviour
{
    public Transform m_WindowTopDecoration;

    public abstract void SetClickable(bool clickable);

    public virtual void Start()
    {
    }

    public virtual void OnPurcheased()
    {
    }

    public virtual void UpdateAvailability()
    {
    }
}
