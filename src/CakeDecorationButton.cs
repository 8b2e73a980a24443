/*
 * Lets the player drag a 3D decoration from the item list onto the cake. Starting a drag loads the
 * decoration model and attaches a CakeDecorationCollider to it. Each drag move raycasts through
 * m_CakeControl.Cake3DContorl. On a hit it sticks the model to the surface and parents it there;
 * on a miss it floats the model beside the pointer. The Added flag carries that outcome to drag
 * end, which either keeps and counts the model or destroys it.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using strange.extensions.injector.api;

public class CakeDecorationButton : CakeItemButton
{
    private CakeControl m_CakeControl;

    /// <summary>
    /// Loads the button prefab under parent and fills it from _data. InitInfo also runs
    /// AddLockInfo, so the lock state exists before the first click.
    /// </summary>
    public static CakeDecorationButton CreateButton(Transform parent, CakeItemInfo _data)
    {
        CakeDecorationButton _button = CCLoad.Load<CakeDecorationButton>("cakedesign_button_decoration", parent);
        _button.InitInfo(_data);
        return _button;
    }

    [Inject]
    public CakeItemSingal m_ItemSingal { get; set; }

    [Inject]
    public GameMainController m_MainControl { get; set; }

    protected override void Awake()
    {
        base.Awake();
        m_CakeControl = FindObjectOfType<CakeControl>();
    }

    public override void InitInfo(CakeItemInfo _data)
    {
        base.InitInfo(_data);
        AddLockInfo();
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        if(m_StateControl != null && m_StateControl.ShowRV())
        {
            return;
        }
    }

    GameObject m_MoveObject;
    protected override void OnStartDarg()
    {
        // When ShowRV() returns true the item is gated. The drag is closed at once through the
        // base end handler, so no model is loaded and this class's own drag-end cleanup is
        // bypassed.
        if(m_StateControl != null && m_StateControl.ShowRV())
        {
            base.OnCCDragEnd(null);
            return;
        }
        base.OnStartDarg();
        m_MoveObject = CCLoad.LoadGameObject(CakeItemInfo.GetDecorationName(m_ItemInfo.index), null, true);
        Added = false;
        // The collider goes on the child that carries the first MeshRenderer, and SetMoveTarget
        // links it back to the whole model.
        MeshRenderer _mesh = m_MoveObject.GetComponentInChildren<MeshRenderer>();
        m_Collider = _mesh.gameObject.AddComponent<CakeDecorationCollider>();
        m_Collider.SetMoveTarget(m_MoveObject);
        CCFlurry.Count("CakeDesign_part6_select_addings");
    }
    bool Added = false;
    CakeDecorationCollider m_Collider;
    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (GameMainController.SceneStaus != SceneStatus.Play)
        {
            return;
        }
        base.OnCCDragMove(eventData);

        if (CurMoveType != m_DefaultDragType)
        {
            return;
        }

        // Outside the frame only the flat icon shows; inside it the icon hides and the 3D model
        // stands in for it.
        if (IsOutFrame())
        {
            m_Icon.enabled = true;
            if (m_MoveObject != null)
            {
                m_MoveObject.SetActive(false);
            }
        }
        else
        {
            m_Icon.enabled = false;
            if (m_MoveObject != null)
            {
                m_MoveObject.SetActive(true);
            }
        }


        if (m_MoveObject == null)
            return;

        RaycastHit _hit = m_CakeControl.Cake3DContorl.GetRaycastHit();
        // With no cake surface under the pointer, the model floats near the pointer unparented,
        // and Added is cleared so a release here destroys it.
        if (_hit.collider == null)
        {
            SetDisablState();
            Added = false;
            return;
        }

        m_MoveObject.transform.position = _hit.point;

        
        // Forward is the surface normal. The up hint points from the hit point toward the hit
        // object's origin with y forced to 3, and OrthoNormalize makes it perpendicular to the
        // normal before LookRotation uses it.
        Vector3 _normal = _hit.normal;
        Vector3 _up = _hit.transform.position - _hit.point;
        _up.y = 3;

        Vector3.OrthoNormalize(ref _normal, ref _up);

        m_MoveObject.transform.rotation = Quaternion.LookRotation(_normal, _up);
        // The local -90 degree turn about X re-tilts the model from that look frame; afterwards
        // the model's local forward lies along _up.
        m_MoveObject.transform.Rotate(new Vector3(-90, 0, 0));

        // Parenting to the touched piece or surface makes the decoration move with it afterwards.
        if (m_CakeControl.Cake3DContorl.IsTouchPiece())
        {
            m_MoveObject.transform.parent = m_CakeControl.CakePiect.transform;
        }
        else
        {
            m_MoveObject.transform.parent = _hit.collider.gameObject.transform;
        }
        Added = true;
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        // A release off the cake destroys the model. A release on it leaves the model parented
        // where the last move put it and switches its collider off. It also updates the count and
        // the Decoration3d score once per placed item.
        if (!Added)
        {
            if (m_MoveObject != null)
            {
                UnityEngine.Object.Destroy(m_MoveObject);
            }
        }
        if (Added)
        {
            m_CakeControl.Cake3DContorl.AddCount();
            m_Collider.SetEnable(false);

            CakeData.Instance.AddFinishedScore(CakeCategory.Decoration3d);

            CCFlurry.Count("CakeDesign_part6_apply_addings");
        }
        // Clearing the reference keeps the next drag's visibility toggles from touching a placed
        // or destroyed model.
        m_MoveObject = null;
    }

    public override void MoveBackFinish()
    {
        base.MoveBackFinish();
        m_Icon.enabled = true;
    }

    private void SetDisablState()
    {
        // Puts the model 20 pixels left of and 30 above the pointer, 0.8 units in front of the
        // main camera, with a fixed -90 degree X tilt.
        Vector3 _pos = Input.mousePosition + new Vector3(-20, 30, 0);
        _pos.z = 0.8f;
        m_MoveObject.transform.position = Camera.main.ScreenToWorldPoint(_pos);
        m_MoveObject.transform.localEulerAngles = Vector3.left * 90;
        m_MoveObject.transform.parent = null;
        Added = false;
    }

    private void SetDisablStateRepeat()
    {
        Vector3 _pos = Input.mousePosition + new Vector3(-20, 30, 0);
        _pos.z = 0.8f;
        m_MoveObject.transform.position = Camera.main.ScreenToWorldPoint(_pos);
        m_MoveObject.transform.localEulerAngles = Vector3.left * 90;
        m_MoveObject.transform.parent = null;
        Added = false;
    }
}
