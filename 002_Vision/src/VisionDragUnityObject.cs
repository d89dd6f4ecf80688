/*
 * Calls FlexibleUnityWindowHelper.DragWindow each frame when the window is not full screen and
 * UserInputUtility.Get(0) holds with the pointer in the top 22 pixels. A chain of allow checks
 * must also pass. The high execution order value places it after scripts with lower order.
 */
using UnityEngine;

[DefaultExecutionOrder(65535)]
public class VisionDragUnityObject : MonoBehaviour
{
    private bool PointerDownInResizeArea = false;

    private void Update()
    {
        if (!FlexibleUnityWindowHelper.FullScreen)
        {
            if (CanDragWindow())
            {
                FlexibleUnityWindowHelper.DragWindow();
            }
        }

        TryResizeWindow();
    }
    void onResize()
    {
        if (FlexibleUnityWindowHelper.FullScreen)
        {
            return;
        }
    }
    bool CanDragWindow()
    {
        // The strip test: on a screen 1080 pixels high, y must exceed 1058.
        return UserInputUtility.Get(0) 
            && (UserInputUtility.MousePositionv2.y) > (Screen.height - 22)
            && GetHomePageAllow()
            && GetEditorAllow()
            && GetVAEditorAllow()
            && GetOtherBlockersAllow()
            ;
    }
    bool GetHomePageAllow()
    {
        if(VisionApp.AppState == ApplicationState.TmpManage)
        {
            // On the TmpManage page the strip leaves out 100 pixels on the left and 400 on the
            // right; at width 1920, x must lie between 100 and 1520.
            var mx = UserInputUtility.MousePosition.x;
            return mx > 100 && mx < Screen.width- 400;
        }
        return true;
    }
    /// <summary>
    /// This and the next two checks always return true, so only the home-page rule can block a
    /// drag.
    /// </summary>
    bool GetEditorAllow()
    {
        return true;
    }


    bool GetVAEditorAllow()
    {
        return true;
    }
    bool GetOtherBlockersAllow()
    {
        return true;
    }



    void TryResizeWindow()
    {
    }
}
