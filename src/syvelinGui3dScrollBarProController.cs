/*
 * Sizes and places a scroll-bar thumb, a 3D GUI item on the host GameObject, from the visible
 * area, the content area and a scroll position, for four edge orientations. onAwake must run
 * first: it builds the item that every other method reads, and hooks the screen-change callback.
 * Callers set the area, thickness, orientation and position properties, and the new layout appears
 * on the next Update or screen change. Vertical bars move down through negative local y.
 * Horizontal bars move right through positive x.
 */
using UnityEngine;

public class syvelinGui3dScrollBarProController : syvelinIGui3dScrollBarProController
{
    /// <summary>
    /// Host component whose GameObject supplies the item and its BoxCollider; assigned only in
    /// onAwake.
    /// </summary>
    private MonoBehaviour _behaviour = null;
    private syvelinGui3dItem _baseItem = null;
    private float _zHeight = 0.0f;
    private float _thickness = 0.05f;
    private Vector3 _visibleArea    = Vector3.one;
    private Vector3 _contentArea    = Vector3.one;
    private float _position = 0.0f;
    private EScrollBarOrientation _eOrientation = EScrollBarOrientation.RightVertical;

    // IGuiBaseController Interface Start
    public  syvelinIGui3dItem           item            { get { return _baseItem; } }
    /// <summary>
    /// This controller has no mesh text, so it always returns null.
    /// </summary>
    public syvelinIGui3dMeshText        text            { get { return null; } }
    public float                    zHeight         { get { return _zHeight; } }
    // IGuiBaseController Interface End

    // IGuiScrollBarController Interface Start
    public EScrollBarOrientation    orientation     { get { return _eOrientation; } set { _eOrientation = value; } }
    public float                    thickness       { get { return _thickness; } set { _thickness = value; } }
    public Vector3                  visibleArea     { get { return _visibleArea; } set { _visibleArea = value; } }
    public Vector3                  contentArea     { get { return _contentArea; } set { _contentArea = value; } }
    /// <summary>
    /// 0 places the thumb at the top or left end and 1 at the bottom or right end. Values outside
    /// that range shrink the thumb instead of moving it further.
    /// </summary>
    public float                    position        { get { return _position; } set { _position = value; } }

    /// <summary>
    /// Recomputes the layout on every call, so property changes show up at the next Update.
    /// </summary>
    public void Update() {
        update_presentation();
    }

    // 자신을 초기화하는 함수.
    public void onAwake(MonoBehaviour behaviour) {
        _behaviour = behaviour;

        GameObject oObj = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        // The collider comes from the same GameObject, and this controller is passed to the item
        // as its owner.
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        // Only a screen change triggers a re-layout; the layer and transparency handlers do
        // nothing.
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;

        _zHeight = 0.0f;
    }
    public void onDestroy() {
        // Assumes onAwake already created _baseItem.
        _baseItem.Term();
    }

    private void onScreenChanged(float w, float h) {
        update_presentation();
    }
    private void onLayerChanged(GameObject oObj, int previousLayer) {
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency) {
    }

    /// <summary>
    /// Starts from the item's current size and local position and overwrites only x and y for the
    /// chosen orientation, so z carries through unchanged.
    /// </summary>
    private void update_presentation() {
        Vector3         newSize     = _baseItem.size;
        Vector3         newPos      = _baseItem.transform.localPosition;

        switch (_eOrientation) {
        case EScrollBarOrientation.RightVertical:
            // 표시할 영역 >= 전체 컨텐츠 영역
            if (_visibleArea.y >= _contentArea.y) {
                // A zero-size thumb hides the bar when all content fits; the position is still
                // pinned to the bottom edge.
                newSize.x   = 0.0f;
                newSize.y   = 0.0f;
                newPos.x    = visibleArea.x - _thickness;
                newPos.y    = -(visibleArea.y - newSize.y);
            }
            // 표시할 영역 < 전체 컨텐츠 영역
            else {
                newSize.x   = _thickness;
                // The thumb length is the visible-to-content ratio, e.g. 10 / 40 = 0.25; a content
                // height of 0 gives 0.
                newSize.y   = _contentArea.y != 0 ? _visibleArea.y / _contentArea.y : 0.0f;
                newPos.x    = _visibleArea.x - _thickness;
                // With visible height 10, thumb 0.25 and position 0.5, y = -(5 - 0.125) = -4.875,
                // halfway down the track minus half the thumb.
                newPos.y    = -(_position * visibleArea.y - _position * newSize.y);

                // 스크롤바 로직으로 인해 pos가 0~1 범위를 벗어나게 되면 크기는 조정하고 위치는 고정시키도록 합니다.
                if (_position > 1.0f) {
                    // Overscroll at position 1.2 gives length 0.25 * 0.8 = 0.2 and y = -(10 - 0.2)
                    // = -9.8. At 2.0 the length reaches 0, and beyond that it turns negative.
                    newSize.y   = newSize.y * (1.0f - (_position - 1.0f));
                    newPos.y    = -(visibleArea.y - newSize.y);
                }
                else if (_position < 0.0f) {
                    // Position -0.3 gives length 0.25 * 0.7 = 0.175, with the thumb pinned at y =
                    // 0.
                    newSize.y   = newSize.y * (1.0f + _position);
                    newPos.y    = 0.0f;
                }
            }
            break;

        case EScrollBarOrientation.LeftVertical:
            // 표시할 영역 >= 전체 컨텐츠 영역
            if (_visibleArea.y >= _contentArea.y) {
                newSize.x   = 0.0f;
                newSize.y   = 0.0f;
                // A left bar sits at x = 0, while a right bar is inset from the visible width by
                // the thickness.
                newPos.x    = 0.0f;
                newPos.y    = -(visibleArea.y - newSize.y);
            }
            // 표시할 영역 < 전체 컨텐츠 영역
            else {
                newSize.x   = _thickness;
                newSize.y   = _contentArea.y != 0 ? _visibleArea.y / _contentArea.y : 0.0f;
                newPos.x    = 0.0f;
                newPos.y    = -(_position * visibleArea.y - _position * newSize.y);

                // 스크롤바 로직으로 인해 pos가 0~1 범위를 벗어나게 되면 크기는 조정하고 위치는 고정시키도록 합니다.
                if (_position > 1.0f) {
                    newSize.y   = newSize.y * (1.0f - (_position - 1.0f));
                    newPos.y    = -(visibleArea.y - newSize.y);
                }
                else if (_position < 0.0f) {
                    newSize.y   = newSize.y * (1.0f + _position);
                    newPos.y    = 0.0f;
                }
            }
            break;

        case EScrollBarOrientation.BottomHorizontal:
            // 표시할 영역 >= 전체 컨텐츠 영역
            if (_visibleArea.x >= _contentArea.x) {
                newSize.x   = 0.0f;
                newSize.y   = 0.0f;
                newPos.x    = 0.0f;
                // Horizontal bars along the bottom sit one thickness above the lower edge of the
                // visible area.
                newPos.y    = -(_visibleArea.y - _thickness);
            }
            // 표시할 영역 < 전체 컨텐츠 영역
            else {
                newSize.x   = _contentArea.x != 0 ? _visibleArea.x / _contentArea.x : 0.0f;
                newSize.y   = _thickness;
                // Unlike the vertical cases, x is not negated, so the thumb moves right as
                // position grows.
                newPos.x    = _position * visibleArea.x - _position * newSize.x;
                newPos.y    = -(_visibleArea.y - _thickness);

                // 스크롤바 로직으로 인해 pos가 0~1 범위를 벗어나게 되면 크기는 조정하고 위치는 고정시키도록 합니다.
                if (_position > 1.0f) {
                    newSize.x   = newSize.x * (1.0f - (_position - 1.0f));
                    newPos.x    = visibleArea.x - newSize.x;
                }
                else if (_position < 0.0f) {
                    newSize.x   = newSize.x * (1.0f + _position);
                    newPos.x    = 0.0f;
                }
            }
            break;

        case EScrollBarOrientation.TopHorizontal:
            // 표시할 영역 >= 전체 컨텐츠 영역
            if (_visibleArea.x >= _contentArea.x) {
                newSize.x   = 0.0f;
                newSize.y   = 0.0f;
                // Even when hidden, x still follows the position, while a hidden bottom bar pins x
                // to 0.
                newPos.x    = _position * visibleArea.x - _position * newSize.x;
                newPos.y    = 0.0f;
            }
            // 표시할 영역 < 전체 컨텐츠 영역
            else {
                newSize.x   = _contentArea.x != 0 ? _visibleArea.x / _contentArea.x : 0.0f;
                newSize.y   = _thickness;
                newPos.x    = _position * visibleArea.x - _position * newSize.x;
                newPos.y    = 0.0f;

                // 스크롤바 로직으로 인해 pos가 0~1 범위를 벗어나게 되면 크기는 조정하고 위치는 고정시키도록 합니다.
                if (_position > 1.0f) {
                    newSize.x   = newSize.x * (1.0f - (_position - 1.0f));
                    newPos.x    = visibleArea.x - newSize.x;
                }
                else if (_position < 0.0f) {
                    newSize.x   = newSize.x * (1.0f + _position);
                    newPos.x    = 0.0f;
                }
            }
            break;
        }

        // Writes the size and position back together; the item applies the size.
        _baseItem.size                  = newSize;
        _baseItem.transform.localPosition= newPos;
    }
}
