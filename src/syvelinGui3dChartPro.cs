/*
 * Two MonoBehaviour wrappers that each create a chart controller, expose it through
 * syvelinController and forward Awake and OnDestroy to its onAwake and onDestroy.
 */
using UnityEngine;

//生成类
public class syvelinGui3dCharStencilPro : MonoBehaviour
{
    /// <summary>
    /// Passes 1 to the controller constructor, whereas syvelinGui3dChartPro uses the parameterless
    /// one; otherwise the two classes are identical.
    /// </summary>
    private syvelinGui3dChartProController _controller = new syvelinGui3dChartProController(1);
    //用于脚本访问的公开属性
    public syvelinIGui3dChartProController    syvelinController         { get {return _controller;} }
    //事件处理代码
    private void Awake()
    {
        useGUILayout	= false;
        _controller.onAwake(this);
	}
    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}

//生成类
public class syvelinGui3dChartPro : MonoBehaviour
{
    private syvelinGui3dChartProController _controller = new syvelinGui3dChartProController();
    //用于脚本访问的公开属性
    public syvelinIGui3dChartProController    syvelinController         { get {return _controller;} }
    //事件处理代码
    private void Awake()
    {
        useGUILayout	= false;
        _controller.onAwake(this);
	}
    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
