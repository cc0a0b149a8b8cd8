/*
 * Places two selector images around the selected menu object and turns horizontal menu input into
 * cycle calls on that object's menu action, with a cooldown between cycles.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoundedMenuSelector : BaseMenuSelector
{
    public Image _selectorLeft;
    public Image _selectorRight;
    public float _offsetFromBound;
    public float _cycleCooldown = 0.25f;

    private float _lastCycleTime;

    private void Update()
    {
        // Real time is used, so the cooldown holds even when Time.timeScale is zero; with 0.25, a
        // held stick cycles at most about four times per second.
        if (Time.realtimeSinceStartup - _lastCycleTime > _cycleCooldown)
        {
            if (JotunUtil.Input.GetAxis("MenuHorizontal", true) > 0.7f)
            {
                CycleRight();
            }
            else if (JotunUtil.Input.GetAxis("MenuHorizontal", true) < -0.7f)
            {
                CycleLeft();
            }
        }
    }

    public override void SelectMenuAction(GameObject menuObject)
    {
        HorizontalLayoutGroup horizontalLayoutGroup = menuObject.GetComponentsInChildren<HorizontalLayoutGroup>(true)[0];
        // Spacing is raised to at least _offsetFromBound but never lowered.
        horizontalLayoutGroup.spacing = Mathf.Max(_offsetFromBound, horizontalLayoutGroup.spacing);

        _selectorLeft.rectTransform.SetParent(menuObject.transform);
        _selectorRight.rectTransform.SetParent(menuObject.transform);
        // Ordering them first and last places the two images before and after the object's other
        // children.
        _selectorLeft.rectTransform.SetAsFirstSibling();
        _selectorRight.rectTransform.SetAsLastSibling();
    }

    public void CycleLeft()
    {
        // The left image's parent is the object last passed to SelectMenuAction, so this reaches
        // that object's action; the cooldown restarts even when no action is found.
        BaseMenuAction menuAction = _selectorLeft.transform.parent.GetComponentInChildren<BaseMenuAction>();
        if (menuAction != null)
        {
            menuAction.CycleLeft();
        }

        _lastCycleTime = Time.realtimeSinceStartup;
    }

    public void CycleRight()
    {
        BaseMenuAction menuAction = _selectorRight.transform.parent.GetComponentInChildren<BaseMenuAction>();
        if (menuAction != null)
        {
            menuAction.CycleRight();
        }

        _lastCycleTime = Time.realtimeSinceStartup;
    }
}
