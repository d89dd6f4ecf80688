using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 解决EXCEL 工具类问题，值类话 曲线
/// </summary>
public class AnimationCurveData : MonoBehaviour
{
    /// <summary>
    /// Holds a curve as a component so it can be stored and edited like other serialized data.
    /// </summary>
    public AnimationCurve AnimationCurve;
}
