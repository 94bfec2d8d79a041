/*
 * Hides a UI element at startup when a requirement is not met. The requirement is kept as a type
 * name string, instantiated by reflection in Start and asked only once. When it fails, the chosen
 * mode either zeroes the canvas group's alpha or deactivates the whole object.
 */
using System;
using UnityEngine;

using QuataVik;

public class EnableOnRequirement : MonoBehaviour {
    [SerializeField] CanvasGroup canvasGroup;
    [SerializeField, Type(typeof(UIShowRequirement))] public string requirement;

    [SerializeField]
    UIDisableType disableType;

    UIShowRequirement showRequirement;

    void Start () {
        // An unresolvable type name makes GetType return null, and CreateInstance then throws.
        showRequirement = Activator.CreateInstance(Type.GetType(requirement)) as UIShowRequirement;

        if (!IsRequirementAchieved())
        {
            switch (disableType)
            {
                case UIDisableType.canvasAlpha:
                    canvasGroup.alpha = 0;
                    break;
                case UIDisableType.objectInactive:
                    gameObject.SetActive(false);
                    break;
            }
        }
    }

    bool IsRequirementAchieved()
    {
        return showRequirement.Achieved();
    }
}

public class RequirementDefault : UIShowRequirement
{
    public override bool Achieved()
    {
        Debug.Log("RequirementDefault Achieved ? no");
        return false;
    }
}

public abstract class UIShowRequirement
{
    public abstract bool Achieved();
}
