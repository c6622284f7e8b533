/*
 * Shows a video stream whose url and format arrive from a syvelinEdenParameterController as an XML
 * fragment. The stream sits over the syvelinGui3dButton on the same GameObject, with a backdrop
 * behind it. In Classic mode the stream plays inline while this renderer is visible. In Modal mode
 * the button becomes clickable and opens a nearly full-screen player. Becoming invisible,
 * disabling the component or closing the modal stops the stream. refresh_gui applies graphic state
 * 0, the backdrop and the per-mode visibility.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using syvelin.Unity.Gui;
using syvelin.Eden;

public class syvelinEdenVideoStream : MonoBehaviour
{
    //-------------------------------------------------------------------------
    //  public
    //-------------------------------------------------------------------------
    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

    //-------------------------------------------------------------------------
    //  private
    //-------------------------------------------------------------------------
    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    //-------------------------------------------------------------------------
    //
    //-------------------------------------------------------------------------
    private syvelinIGui3dButtonController _background;
    private syvelinIGui3dButtonController _btn;
    private syvelinIGui3dVideoStreamController _image;

    /// <summary>
    /// Kept between frames, so a payload carrying only &lt;url&gt; leaves the previous format in
    /// place.
    /// </summary>
    private string _valueUrl = string.Empty;
    private string _valueFormat = string.Empty;

    //-------------------------------------------------------------------------
    //  private
    //-------------------------------------------------------------------------
    private void Awake()
    {
        useGUILayout = false;

        _edenController.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_OnData);

        syvelinGui3dButton oBtn = GetComponent<syvelinGui3dButton>();
        _btn = oBtn.syvelinController;
        // Keeps the stream item the same size as the button.
        _btn.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(syvelin_on_size_change);
        _btn.item.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(syvelin_OnClicked);
        // The button starts empty and non-interactive; OnBecameVisible enables it for every mode
        // except Classic.
        _btn.item.isInteractive = false;
        _btn.item.mesh.isEmpty = true;
        _btn.item.mesh.Update();

        syvelinGui3dVideoStream oVideoStream = syvelinGui3dSystem.Create3dVideoStream();
        _image = oVideoStream.syvelinController;
        _image.item.isInteractive = false;
        // Loading progress comes through syvelin_onFirstFrame.
        _image.onFirstFrameCallback += new syvelinVideoStreamOnFirstFrameCallback(syvelin_onFirstFrame);
        _image.item.transform.parent = transform;
        // Placed 0.01 in front of the button locally, while the backdrop sits 0.01 behind.
        _image.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);

        oBtn = syvelinGui3dSystem.Create3dButton();
        _background = oBtn.syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        _background.item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

        _btn.item.onSizeChangedCallback += delegate (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
        {
            _background.item.size = newSize;
        };

        _background.item.isActive = false;

        _componentGui.onViewCallback += delegate(uint prmID, object value)
        {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            refresh_status();
        };
    }

    //-------------------------------------------------------------------------

    private void Start()
    {
        refresh_gui();
    }

    //-------------------------------------------------------------------------

    private void Update()
    {
    }

    //-------------------------------------------------------------------------

    private void OnBecameVisible()
    {
        // Unity calls this when the renderer becomes visible to any camera. Classic plays inline;
        // the other modes show the button and keep the stream hidden until clicked.
        if (_componentGui.viewMode == syvelinEEdenConponentGuiViewMode.Classic)
        {
            _image.Start();
        }
        else
        {
            _btn.item.isInteractive = true;
            _btn.item.mesh.isEmpty = false;
            _btn.item.mesh.Update();
            _image.item.isActive = false;
        }

        refresh_gui();
    }

    //-------------------------------------------------------------------------

    private void OnBecameInvisible()
    {
        _image.Stop();
    }

    //-------------------------------------------------------------------------

    private void OnEnable()
    {
        refresh_status();
    }

    //-------------------------------------------------------------------------

    private void OnDisable()
    {
        _image.Stop();
    }

    //-------------------------------------------------------------------------

    private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_componentGui.readOnly) return;

        switch (_componentGui.viewMode)
        {
            // Classic already plays inline, so clicks do nothing.
            case syvelinEEdenConponentGuiViewMode.Classic: break;                

            case syvelinEEdenConponentGuiViewMode.Modal:
                _btn.item.mesh.isTrasparent = true;
                _image.item.isActive = true;
                Vector3 vScale = _image.item.transform.lossyScale;
                Vector3 vLocalScale = _image.item.transform.localScale;
                // Dividing by the lossy scale cancels parent scaling, e.g. local 1 under a parent
                // scale of 2 becomes 0.5.
                vLocalScale.x = vLocalScale.x / vScale.x;
                vLocalScale.y = vLocalScale.y / vScale.y;
                vLocalScale.z = vLocalScale.z / vScale.z;
                _image.item.transform.localScale = vLocalScale;
                // 90 percent of the view extent, e.g. a viewDelta of (10, 6) gives a 9 x 5.4
                // player.
                _image.item.size = new Vector3(syvelinGui3dSystem.viewDelta.x * 0.9f, syvelinGui3dSystem.viewDelta.y * 0.9f, 0.0f);
                _image.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                Vector3 vPosition = _image.item.transform.position; vPosition.z = 0.0f; _image.item.transform.position = vPosition;
                _image.Update();
                _image.item.MoveInsideScreen();
                // Closing the modal region calls syvelin_OnLostFocus, which hides and stops the
                // stream.
                syvelinGui3dSystem.ShowModalRegionUnder(_image.item, true, false, syvelin_OnLostFocus);
                break;
        }              
    }

    //-------------------------------------------------------------------------

    private void syvelin_OnLostFocus()
    {
        _image.item.isActive = false;
        _image.Stop();

        refresh_gui();
    }

    //-------------------------------------------------------------------------

    private void syvelin_eden_OnData(IFrame iFrame)
    {
        // Wraps the payload in a root element so sibling elements such as
        // "<url>…</url><format>…</format>" parse as one document.
        string xmlString = "<a>" + iFrame.GetAsString() + "</a>";

        try
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external resources such as DTDs.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlString);
            XmlNodeList xmlNodeList = xmlDoc.DocumentElement.ChildNodes;

            // Only direct children named url or format are read. An empty element has no
            // FirstChild and leaves the stored value unchanged.
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                if (xmlNode.Name == "url")
                {
                    if (xmlNode.FirstChild != null) _valueUrl = xmlNode.FirstChild.Value;
                }
                else if (xmlNode.Name == "format")
                {
                    if (xmlNode.FirstChild != null) _valueFormat = xmlNode.FirstChild.Value;
                }
            }

            xmlDoc = null;

            _image.url = _valueUrl;
            _image.format = _valueFormat;

            // Playback starts here only when this object's Renderer is visible and the mode is
            // Classic; other modes start on click.
            if (GetComponent<Renderer>().isVisible && _componentGui.viewMode == syvelinEEdenConponentGuiViewMode.Classic)
            {
                _image.Start();
            }

            refresh_gui();
        }
        catch (Exception e)
        {
            // Any exception while parsing or applying is written to the console, and refresh_gui
            // is skipped for that frame.
            syvelin.Console.WriteLine(e);
        }
    }

    //-------------------------------------------------------------------------

    private void syvelin_on_size_change(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        // Assigning the size from the button keeps both items aligned.
        _image.item.size = _btn.item.size;
    }

    //-------------------------------------------------------------------------

    private void syvelin_onFirstFrame(syvelinIGui3dVideoStreamController sender, float progress)
    {
        // Alpha moves toward 1 in proportion to progress, e.g. 0.2 at progress 0.5 becomes 0.6,
        // while the caption shows "50 %".
        Color oColor = _image.item.mesh.color; oColor.a = Mathf.Lerp(oColor.a, 1.0f, progress); _image.item.mesh.color = oColor;

        _image.text.text = ((int)(progress * 100.0f)) + " %";
        // Exactly 1.0 ends loading: the caption clears, the mesh turns transparent and the fade
        // starts.
        if (progress == 1.0f)
        {
            _image.text.text = string.Empty;
            _image.item.mesh.isTrasparent = true;
            StartCoroutine("co_fade_out");
        }
        _image.text.Update();        
    }

    //-------------------------------------------------------------------------

    private void refresh_gui()
    {
        // Always graphic state 0; without one saved, only the view-mode rules below apply.
        int state = 0;

        syvelinGui3dMeshGraphicState oGraphicState = _btn.item.mesh.GetGraphicState(state);

        if (oGraphicState != null)
        {                
            _btn.item.mesh.SetGraphicState(state);
            // The loader takes the button color, or the backdrop's state color when a colored
            // circle is shown.
            _image.loader.color = _btn.item.mesh.color;
            _background.item.isActive = _componentGui.enableCircle;

            if (_componentGui.enableCircle)
            {
                if (oGraphicState.isColored)
                {
                    _btn.item.mesh.color = Color.white;
                    Color oNewColor = new Color(oGraphicState.color.r, oGraphicState.color.g, oGraphicState.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                    _background.item.mesh.color = oNewColor;
                    _image.loader.color = oNewColor;
                }
                else
                {
                    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                }
            }
        }

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = true;
                break;

            case syvelinEEdenConponentGuiViewMode.Classic:
                _btn.item.isInteractive = false;
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;
                // In Classic mode the inline stream is visible unless the parameter is hidden.
                _image.item.isActive = !_componentGui.isHide;
                break;

            case syvelinEEdenConponentGuiViewMode.Modal:
                // In Modal mode the stream stays hidden until a click opens it.
                _image.item.isActive = false;
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                if (!_componentGui.isInteractive) _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                
                break;

            default:
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                if (!_componentGui.isInteractive) _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                break;
        }
    }

    //-------------------------------------------------------------------------

    private void refresh_status()
    {
        // No waiting state here, so every status refresh redraws directly.
        refresh_gui();
    }

    //-------------------------------------------------------------------------
    #region Reference
    //-------------------------------------------------------------------------

    IEnumerator co_fade_out()
    {
        Color cOut = new Color(0, 0, 0, 0);
        float time = 0;
        while (true)
        {
            time += Time.deltaTime;
            // Color.Lerp clamps its factor, and time accumulates. Each frame moves the current
            // color further toward transparent black, and after about one second the factor
            // reaches 1 and the loop ends on it.
            _image.item.mesh.color = Color.Lerp(_image.item.mesh.color, cOut, time);
            if (time >= 1.0f)
                break;
            yield return null;
        }
    }
    
    //-------------------------------------------------------------------------
    #endregion
    //-------------------------------------------------------------------------
}
