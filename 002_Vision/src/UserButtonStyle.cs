/*
 * Polls a UserButton every frame and recolours parts of the button through each ButtonColor item
 * whenever the button's state changes. A change in interactability also reapplies Normal or
 * Disabled on its own, whatever state the button reports.
 */
using HinxCor.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 此按钮样式控制脚本提供简单的按钮颜色显示方式，根据_btn控件的按钮状态与可交互状态设置显示颜色
/// </summary>
[RequireComponent(typeof(UserButton))]
public class UserButtonStyle : MonoBehaviour
{
    [SerializeField] private UserButton _btn;

    //记录按钮上一次的可交互状态
    bool interact;
    /// <summary>
    /// Last state applied; differs from the button's state for one frame after each change.
    /// </summary>
    [SerializeField] private ButtonStates btnStates;
    [SerializeField] private ButtonColor[] ColorItems;



    void Start()
    {
        ApplyNewButtonState(_btn.interactable ? ButtonStates.Normal : ButtonStates.Disabled);
    }

    void Update()
    {
        if (_btn.buttonState != btnStates)
        {
            btnStates = _btn.buttonState;

            ApplyNewButtonState(btnStates);
        }
        // interact starts false, so an interactable button gets Normal applied again on its first
        // Update.
        if (_btn.interactable)
        {
            if (!interact)
            {
                interact = true;
                OnInteractChange();
            }
        }
        else
        {
            if (interact)
            {
                interact = false;
                OnInteractChange();
            }
        }
    }



    private void ApplyNewButtonState(ButtonStates state)
    {
        if (ColorItems != null)
        {
            for (int i = 0; i < ColorItems.Length; i++)
            {
                ColorItems[i].Handler(state);
            }
        }

    }
    void OnInteractChange()
    {
        ApplyNewButtonState(interact ? ButtonStates.Normal : ButtonStates.Disabled);
    }
}
