/*
 * Runs a dress-up scene for a groom or a bride, chosen by the serialized m_SceneType. PlayStart
 * sets up the character, its animator and the camera, then hands the character to the child
 * DressUIControl. After that, injected signals drive the scene: drags rotate the character or
 * raise and lower the camera, pinches zoom it, category clicks tween the camera to a preset spot,
 * and dress changes play bride reactions. m_CurCategory is shared by the category, zoom and drag
 * code to pick the near zoom limit. PlayEnd takes a snapshot when the next button is shown and
 * records the UI's score.
 */
using UnityEngine;
using TabTale.Zenmenia;
using System;
using UnityEngine.UI;
using TabTale.Lib;
using ZenmeNia;
using strange.extensions.signal.impl;

/// <summary>
/// 女礼服 | 女鞋 | 配饰
/// </summary>
public class DressSceneManager : CCSceneBase
{
    [Inject]
    public DragGestureSignal dragGestureSignal { get; set; }
    [Inject]
    public PinchGestureSignal pinchGestureSignal { get; set; }
    [Inject]
    public DressSceneChangeDress dressChange { get; set; }
    [Inject]
    public DressSceneCategoryBtnClick dressCategoryClick { get; set; }

    protected override void AddListeners()
    {
        // Base listeners go first here and are removed last in RemoveListeners, so the two methods
        // mirror each other.
        base.AddListeners();
        dragGestureSignal.AddListener(OnSceneDrag);
        pinchGestureSignal.AddListener(OnScenePinch);
        dressChange.AddListener(OnDressChange);
        dressCategoryClick.AddListener(OnCategoryBtnClick);
    }

    protected override void RemoveListeners()
    {
        // Removes exactly the four handlers added in AddListeners.
        dragGestureSignal.RemoveListener(OnSceneDrag);
        pinchGestureSignal.RemoveListener(OnScenePinch);
        dressChange.RemoveListener(OnDressChange);
        dressCategoryClick.RemoveListener(OnCategoryBtnClick);
        base.RemoveListeners();
    }
    private const float Drag_Max_Y = 1.55f;         //Drag屏幕最高点
    private const float Drag_Min_Y = 0.44f;         //Drag屏幕最低点

    /// <summary>
    /// These two points bound the default zoom. Their difference is the zoom direction, and their z
    /// values give the zoom ratio in CheckCameraPosY.
    /// </summary>
    private Vector3 m_CameraFarPos = new Vector3(0.241f, 1.497f, 0.67f);
    private Vector3 m_CameraNearPos = new Vector3(0.34f, 1.66f, -1.12f);

    [SerializeField]
    private DressType m_SceneType;

    [SerializeField]
    private GameObject m_NextSceneButton;

    private Transform m_MainCamera;                 //主相机
    private Vector3 m_CameraMoveDir;                //相机移动方向
    private Vector3 m_CameraOriginPos;              //相机初始位置（拖动时用到）
    private Vector3 m_CameraOriginAngles;           //相机初始朝向（拖动时用到）

    [SerializeField]
    private Image m_bg;

    [SerializeField]
    private Collider m_UICollider;
    private DressCategory m_CurCategory;            //当前选择分类
    private GameObject m_GuideRotate;
    private GameSceneID m_SceneID;

    private Vector3 m_Camera_Pos_Shoes = new Vector3(0.409f, 0.44f, -1.08f);        //1影响拖动比例 2限制拖动范围（ZoomIn范围）
    private Vector3 m_Camera_Pos_Acessory = new Vector3(0.55f, 1.55f, -1.08f);
    private Vector3 m_Camera_Pos_Bottom = new Vector3(0.55f, 1.025f, -1.08f);
    private Vector3 m_Camera_Pos_Tie = new Vector3(0.34f, 1.55f, -1.12f);

    //系统组件
    private DressUIControl m_DressUIControl;
    private CCCharacterControl m_CharacterControl;
    private CCCharacterAnimation mAnimCtrl;
    private DressBrideAnimationData aniData;
    /// <summary>
    /// Set when a drag or pinch starts on m_UICollider. While true, that gesture leaves the camera
    /// and character alone. Drag and pinch share this flag, and each resets it when it ends.
    /// </summary>
    private bool isUGUITouched;
    /// <summary>
    /// Decided once per drag, from the first movement's dominant axis.
    /// </summary>
    private bool m_IsDragRotating;

    /// <summary>
    /// 女婚纱场景初始化 | 男礼服场景初始化
    /// </summary>
    protected void InitCharacter()
    {
        if (m_SceneType == DressType.Bridgeroom)
        {
            // The groom is a separate character created here, so the main character is hidden for
            // this scene.
            m_CharacterManager.MainCharacter.gameObject.SetActive(false);
            m_CharacterControl = CCCharacterControl.CreateCharacter(GameCharacterID.Bridgroom);
            m_CharacterManager.SetDress(m_CharacterControl);
            //美工调整位置
            mAnimCtrl = m_CharacterControl.Animation;
            DressGroomAnimationData groomData = new DressGroomAnimationData();
            mAnimCtrl.SetAnimatorController("groom_dress_animator");
            mAnimCtrl = m_CharacterControl.Animation;
            mAnimCtrl.SetAnimationData(groomData);
            mAnimCtrl.SwitchAnimation();
            m_CharacterControl.transform.position = new Vector3(0.5f, -0.1f, -2.34f);

            //stats
            if (!CCBehavior.FirstFlowFinished)
                CCFlurry.Count("First_Time_Flow_Reached_GroomDressup");
        }
        else
        {
            //动画
            aniData = new DressBrideAnimationData();
            m_CharacterControl = m_CharacterManager.MainCharacter;
            mAnimCtrl = m_CharacterControl.Animation;
            mAnimCtrl.SetAnimatorController("gowndesign_animator");
            mAnimCtrl.SetAnimationData(aniData);
            // Only the bride branch fills aniData. The bride reaction code relies on it, and that
            // code runs only for the Bridge character.
            mAnimCtrl.SetAutoSwithEnable(true);
            mAnimCtrl.SwitchAnimation();
            m_CharacterControl.transform.position = new Vector3(0.5f, -0.1f, -2.34f);
            m_CharacterManager.MainCharacter.Shadow.OffsetY = -0.115f;
        }

        //美工调整位置
        m_MainCamera = Camera.main.transform;
        Camera.main.transform.position = m_CameraFarPos;
        Camera.main.transform.localEulerAngles = new Vector3(12.26593f, 180, 0);
        m_MainCamera = Camera.main.transform;

        // This points from near to far. The pinch handler subtracts it, so a positive pinch delta
        // moves the camera toward the near point.
        m_CameraMoveDir = (m_CameraFarPos - m_CameraNearPos); //1 filter 2 Drag
        m_CameraOriginPos = m_MainCamera.position; 
        m_CameraOriginAngles = m_MainCamera.eulerAngles;
    }


    private void OnProcessFinish()
    {
    }

    protected override void PlayStart()
    {
        if (!TabTale.Zenmenia.GameData.Instance.recordStateModel.GetBool("first_guide_step_002_finished"))
        {
            TabTale.Zenmenia.GameData.Instance.recordStateModel.SetData("first_guide_step_002_finished", true);
        }
        // InitCharacter must run before SetCharacter, because m_CharacterControl is null until
        // then.
        base.PlayStart();
        InitCharacter();
        m_DressUIControl = (DressUIControl)GetComponentInChildren(typeof(DressUIControl));
        m_DressUIControl.SetCharacter(m_CharacterControl);
        m_DressUIControl.InitCategory(m_SceneType);

        //操作指引
        m_GuideRotate = CCLoad.LoadGameObject("character_rotate_arrow", transform, true);
        m_GuideRotate.transform.position = new Vector3(0.5f, 0, -2.21f);

        // Only the two known scene types set m_SceneID. Any other type keeps the field's default,
        // and PlayEnd reports the score under that default.
        if (m_SceneType == DressType.Bridgeroom)
            m_SceneID = GameSceneID.Dress_Groom;
        else if (m_SceneType == DressType.Bridge)
            m_SceneID = GameSceneID.Dress_Bride;
    }

    protected override void PlayEnd()
    {
        //操作指引
        if (m_GuideRotate != null)
            m_GuideRotate.SetActive(false);

        m_CharacterManager.MainCharacter.Shadow.OffsetY = 0.002f;

        // The snapshot is taken only when the next button is showing. Rotation is zeroed first, so
        // the character faces its default direction in the shot.
        if (m_NextSceneButton.activeSelf)
        {
            m_CharacterControl.transform.localEulerAngles = Vector3.zero;
            if (m_SceneType == DressType.Bridgeroom)
            {
                CharacterSnapshotControl.ShotGroomDressScene();
            }
            else
            {
                CharacterSnapshotControl.ShotBrideDressScene();
            }
        }


        //score
        WeddingScoreData.Instance.UpdateProgress(m_SceneID, m_DressUIControl.GetFinishedScore());
        base.PlayEnd();
    }

    #region 手势

    /// <summary>
    /// 场景  点击 / 触摸
    /// 触发 人物 的点击事件
    /// </summary>
    /// <param name="pTapGesture"></param>
    private void OnSceneTap(TapGesture pTapGesture)
    {
        if (GameMainController.SceneStaus != SceneStatus.Play)
            return;

        if (m_MainController.IsUITouched)
            return;

        if (m_CharacterControl.PlayTouch())
            return;
    }

    /// <summary>
    /// 场景  拖拽
    /// </summary>
    /// <param name="pDragGesture"></param>
    private void OnSceneDrag(DragGesture pDragGesture)
    {

        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                isUGUITouched = CCCollider.IsTouchCollider(GameMainController.UICamera, m_UICollider);
                // A horizontal-dominant first movement means rotate. For example, DeltaMove (30,
                // 10) rotates and (5, 20) moves the camera. Any character rotate tween is stopped
                // either way, so it can't fight the manual rotation.
                m_IsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
                if (m_IsDragRotating)
                    CCAction.Stop(m_CharacterControl.gameObject);
                // The camera tween from a category click is stopped only when the drag starts off
                // the UI collider.
                if(!isUGUITouched)
                    CCAction.Stop(Camera.main.gameObject);
                break;
            case ContinuousGesturePhase.Updated:
                if (!isUGUITouched)
                {
                    if (m_IsDragRotating) 
                    {
                        if (m_GuideRotate != null)
                        {
                            GameObject.Destroy(m_GuideRotate);
                        }
                        // The character turns 0.3 degrees per unit of horizontal movement, with
                        // the sign flipped. DeltaMove.x 100 gives -30 degrees about Y.
                        m_CharacterControl.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.3f, 0);
                    }
                    else
                        DragCamera(pDragGesture.DeltaMove.y);
                }
                break;
            case ContinuousGesturePhase.Ended:
                isUGUITouched = false;
                break;
        }
    }

    private void OnScenePinch(PinchGesture pPinchGesture)
    {
        switch (pPinchGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                isUGUITouched = CCCollider.IsTouchCollider(GameMainController.UICamera, m_UICollider);
                if (!isUGUITouched)
                    CCAction.Stop(Camera.main.gameObject);
                break;
            case ContinuousGesturePhase.Updated:
                if (!isUGUITouched)
                {
                    //ZoomCamera
                    var nearPos = GetNearPos();
                    Vector3 pos  = m_MainCamera.transform.localPosition;
                    pos -= m_CameraMoveDir * pPinchGesture.Delta * Time.deltaTime * 0.15f;
                    // Each axis is clamped on its own, which keeps the camera inside the box
                    // between the two points. For example, x stays between 0.241 (far) and 0.409
                    // (shoes).
                    pos.x = CheckValue(pos.x, nearPos.x, m_CameraFarPos.x);
                    pos.y = CheckValue(pos.y, nearPos.y, m_CameraFarPos.y);
                    pos.z = CheckValue(pos.z, nearPos.z, m_CameraFarPos.z);
                    m_MainCamera.transform.position = pos;

                    // After zooming, height is re-clamped, because the allowed y range depends on
                    // how far in the camera is.
                    CheckCameraPosY();
                }
                break;
            case ContinuousGesturePhase.Ended:
                isUGUITouched = false;
                break;
        }
    }

    /// <summary>
    /// Clamps value between bound1 and bound2, whichever of the two is smaller. Equal bounds return that
    /// bound.
    /// </summary>
    private float CheckValue(float value, float bound1, float bound2)
    {
        float min, max;
        // The bounds are ordered first, so callers can pass near and far in either order and
        // Mathf.Clamp still gets min no greater than max.
        if (bound1 > bound2)
        {
            min = bound2;
            max = bound1;
        }
        else
        {
            min = bound1;
            max = bound2;
        }
        value = Mathf.Clamp(value, min, max);
        return value;
    }

    #endregion

    #region 换装

    /// <summary>
    /// 换装后人物反应
    /// </summary>
    /// <param name="type"></param>
    private void OnDressChange(DressCategory type)
    {
        // Both handlers always run. Each returns early unless the current character matches, so
        // only one reacts.
        OnBrideChangeDress(type);
        OnBridegroomChangeDress();
    }

    private void OnBrideChangeDress(DressCategory type)
    {
        if (m_CharacterControl.CharacterID != GameCharacterID.Bridge)
            return;

        switch (type)
        {
            case DressCategory.Dress:
            case DressCategory.PlayerDesign:
                PlayRandomAnim(TabTale.Zenmenia.GameData.Instance.CA_GownDesign_Top);
                break;
            case DressCategory.Jewelry:
            case DressCategory.Veil:
            case DressCategory.Gloves:
                PlayRandomAnim(TabTale.Zenmenia.GameData.Instance.CA_GownDesign_Pose3);
                break;
            case DressCategory.Shoes:
                // Shoes always play Pose4, without the random roll used for the other categories.
                m_CharacterControl.Animation.PlayAnimation(TabTale.Zenmenia.GameData.Instance.CA_GownDesign_Pose4);
                aniData.LastAnimData(TabTale.Zenmenia.GameData.Instance.CA_GownDesign_Pose4);
                break;
        }
    }

    private void PlayRandomAnim(CCAnimationData data) 
    {
        // Below 0.5 (about 50%) the given clip plays. Above 0.8 (about 20%) the Bumanyi clip
        // plays. Between the two, nothing plays, so about 30% of changes get no reaction.
        var rand = UnityEngine.Random.value;
        if (rand < 0.5f)
        {
            m_CharacterControl.Animation.PlayAnimation(data);
            aniData.LastAnimData(data);
        }else if (rand > 0.8f)
        {
            m_CharacterControl.Animation.PlayAnimation(TabTale.Zenmenia.GameData.Instance.CA_GownDesign_Bumanyi);
            aniData.LastAnimData(TabTale.Zenmenia.GameData.Instance.CA_GownDesign_Bumanyi);
        }
    }

    private void OnBridegroomChangeDress()
    {
        if (m_CharacterControl.CharacterID != GameCharacterID.Bridgroom)
            return;


    }
    #endregion
    #region 主题相关
    private void OnCategoryBtnClick(DressCategory type)
    {
        ResetCameraAndCharaceter(type);
    }

    /// <summary>
    /// 镜头拉近
    /// </summary>
    /// <param name="type"></param>
    private void ResetCameraAndCharaceter(DressCategory type)
    {
        // The category is stored before ResetCameraDir, so the zoom direction uses the new
        // category's near point.
        m_CurCategory = type;
        ResetCameraDir();
        Vector3 pos = m_MainCamera.position;
        // The camera position is flattened to the character's height. LookRotation then only yaws
        // the character toward the camera, with no tilt.
        pos.y = m_CharacterControl.transform.position.y;
        Quaternion q = Quaternion.LookRotation(pos - m_CharacterControl.transform.position);
        CCAction.RotateTo(m_CharacterControl.gameObject, q.eulerAngles, 0.5f, LeanTweenType.linear);       //player Look Camera
        // Shoes, Acessory, and Tie or Jewelry tween the camera to a preset position without
        // changing its angle. Every other category, including Bottom, tweens back to the starting
        // position and angles.
        if (type == DressCategory.Shoes)
        {
            CCAction.Move(Camera.main.gameObject, m_Camera_Pos_Shoes, 0.5f, LeanTweenType.linear);
        }
        else if (type == DressCategory.Acessory)
        {
            CCAction.Move(Camera.main.gameObject, m_Camera_Pos_Acessory, 0.5f, LeanTweenType.linear);
        }
        else if (type == DressCategory.Tie || type == DressCategory.Jewelry)
        {
            CCAction.Move(Camera.main.gameObject, m_Camera_Pos_Tie, 0.5f, LeanTweenType.linear);
        }
        else
        {
            CCAction.Move(Camera.main.gameObject, m_CameraOriginPos, 0.5f, LeanTweenType.linear);
            CCAction.RotateTo(Camera.main.gameObject, m_CameraOriginAngles, 0.5f, LeanTweenType.linear);    //CameraFace
        }
    }

    private void ResetCameraDir()
    {
        //filter & drag
        m_CameraMoveDir = (m_CameraFarPos - GetNearPos());
    }

    /// <summary>
    /// Only Shoes, Bottom and Acessory have their own zoom limit. Every other category, including
    /// Tie, zooms toward m_CameraNearPos.
    /// </summary>
    private Vector3 GetNearPos()
    {
        if (m_CurCategory == DressCategory.Shoes)
        {
            return m_Camera_Pos_Shoes;
        }
        else if (m_CurCategory == DressCategory.Bottom)
        {
            return m_Camera_Pos_Bottom;
        }
        else if (m_CurCategory == DressCategory.Acessory)
        {
            return m_Camera_Pos_Acessory;
        }
        else
        {
            return m_CameraNearPos;
        }
    }

    private void DragCamera(float DeltaY)
    {
        float y = m_MainCamera.transform.position.y;
        // Camera height moves 0.08 units per unit of vertical drag per second, opposite to the
        // drag sign. The result is then clamped by CheckCameraPosY.
        y -= DeltaY * Time.deltaTime * 0.08f;
        CCPosition.Set_Y(m_MainCamera.transform, y);
        CheckCameraPosY();
    }

    private void CheckCameraPosY()
    {
        //角色水平 & 人物头顶水平
        var rate = (m_CameraFarPos.z - m_MainCamera.transform.position.z) / (m_CameraFarPos.z - m_CameraNearPos.z);
        float y = m_MainCamera.transform.position.y;
        float height = 1.11f;
        // At rate 0, max and min both equal 1.497, so height is locked at the far y. At rate 1,
        // max is 1.55 and min is 0.44, which are Drag_Max_Y and Drag_Min_Y. At the shoes z, min is
        // about 0.46, so a drag or pinch there lifts the camera from 0.44 to about 0.46.
        float max = (Drag_Max_Y - (1 - rate) * (Drag_Max_Y - m_CameraFarPos.y));
        float min = max - (height * rate);
        y = Mathf.Clamp(y, min, max);

        CCPosition.Set_Y(m_MainCamera.transform, y);
    }
    #endregion
    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);

        // Next leads the groom to the wedding ceremony and the bride to the hair salon. The entry
        // state is recorded before the scene change.
        if (button.ButtonID == GameButtonID.Scene_Next)
        {
            if (m_SceneType == DressType.Bridgeroom)
            {
                // This analytics count fires only until the first flow is marked finished.
                if (!CCBehavior.FirstFlowFinished)
                    CCFlurry.Count("First_Time_Flow_GroomDressup_final_done_click");
                CCBehavior.SetSceneState(SceneEnterEventType.From_Done_Click, GameSceneID.WeddingCeremony);
                GameMainController.EnterScene(GameSceneID.WeddingCeremony);
            }
            else if (m_SceneType == DressType.Bridge)
            {
                CCBehavior.SetSceneState(SceneEnterEventType.From_Done_Click, GameSceneID.HairSalon);
                GameMainController.EnterScene(GameSceneID.HairSalon);
            }
        }
    }

    protected override bool OnBackButtonPress()
    {
        return base.OnBackButtonPress();
    }
}
