/*
 * Base hook told which menu object is selected; by default it does nothing.
 */
using UnityEngine;

public class BaseMenuSelector : MonoBehaviour
{
    public virtual void SelectMenuAction(GameObject menuObject)
    {
    }
}
