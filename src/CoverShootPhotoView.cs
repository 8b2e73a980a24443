/*
 * Takes one cover photo. TakeShoot grabs a 1024-wide RGB24 screenshot, shows it as this view's
 * sprite and writes it as a PNG to the temporary cache, then animates the photo from screen center
 * into its slot. The show signal is dispatched with true before the capture and false after it.
 * SavePath is what the scene manager later reads to find and delete the file, and OnDisable frees
 * the runtime texture.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;

public class CoverShootPhotoView : TabTale.GameView
{
    [SerializeField] private CoverPhotoID m_PhotoID;
    [SerializeField] private GameObject m_Selected;
    [SerializeField] private Image m_Photo;
    [Inject] public GameMainController m_MainControl { get; set; }
    [Inject] public CSCoverShowSingal m_CoverShowSingal { get; set; }

    private Texture2D m_ShotTexture;
    private string m_SavePath;

    public Image Photo { get { return m_Photo; } }
    public string SavePath { get { return m_SavePath; } set { m_SavePath = value; } }
    public CoverPhotoID PhotoID { get { return m_PhotoID; } }

    protected override void Start()
    {
        base.Start();
    }

    public IEnumerator TakeShoot()
    {
        CaptureScreenshot();
        // Yields on the whole fly-in, so a caller waiting on TakeShoot resumes only after the
        // photo has landed and touch is back on.
        yield return StartCoroutine(DelayMove());
    }

    /// <summary>
    /// 截图
    /// </summary>
    /// <returns></returns>
    void CaptureScreenshot()
    {

        m_CoverShowSingal.Dispatch(true);

        // 获取截图
        m_ShotTexture = CCLoad.GetScreenShotWithWidth(1024, null, TextureFormat.RGB24);

        // 显示截图
        this.m_Photo.sprite = CCTool.TextureToSprite(m_ShotTexture);

        // 快门音效
        CCSound.Play(GameAudioType.Party_ScreenShoot);

        // 生成保存路径
        byte[] bytes = m_ShotTexture.EncodeToPNG();
        // The file name comes from CCTool.GetTime(), and File.WriteAllBytes overwrites, so two
        // shots that get the same value share one file.
        string savePath = string.Format("{0}/shot_{1}.png", Application.temporaryCachePath, CCTool.GetTime());
        File.WriteAllBytes(savePath, bytes);
        m_SavePath = savePath;

        bytes = null;

        m_CoverShowSingal.Dispatch(false);
    }

    /// <summary>
    /// 延迟移动到中间
    /// </summary>
    /// <returns></returns>
    IEnumerator DelayMove()
    {
        m_MainControl.SetTouchEnable(false);
        // Converts the screen center to world space with the UI camera so the photo starts
        // centered at scale 3. It then shrinks 3 → 2 → 1.5 → 1 while moving to local zero and
        // spinning to 180 and then 360 degrees, about 1.1 s in all.
        var starPos = GameMainController.UICamera.ScreenToWorldPoint(new Vector2(Screen.width / 2, Screen.height / 2));
        m_Photo.transform.position = starPos;
        m_Photo.transform.localScale = Vector3.one * 3;
        m_Photo.gameObject.SetActive(true);

        // 缩放
        LeanTween.scale(this.m_Photo.gameObject, Vector3.one * 2, 0.3f);
        yield return new WaitForSeconds(0.3f);
        LeanTween.scale(this.m_Photo.gameObject, Vector3.one * 1.5f, 0.3f);
        yield return new WaitForSeconds(0.3f);
        LeanTween.moveLocal(this.m_Photo.gameObject, Vector3.zero, 0.5f);
        LeanTween.scale(this.m_Photo.gameObject, Vector3.one, 0.5f);
        LeanTween.rotateZ(m_Photo.gameObject, 180, 0.25f);
        yield return new WaitForSeconds(0.25f);
        LeanTween.rotateZ(m_Photo.gameObject, 360, 0.25f);
        yield return new WaitForSeconds(0.25f);

        // 特效
        GetComponentInChildren<ParticleSystem>().Play();

        m_MainControl.SetTouchEnable(true);
        SetSelectedEnable(true);
    }

    /// <summary>
    /// 设置选中状态
    /// </summary>
    /// <param name="enable"></param>
    public void SetSelectedEnable(bool enable)
    {
        m_Selected.SetActive(enable);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // The sprite is cleared before the texture it was made from is destroyed. Textures created
        // at runtime are not freed with the component, so they are destroyed explicitly.
        m_Photo.sprite = null;
        if (m_ShotTexture != null)
        {
            Destroy(m_ShotTexture);
            m_ShotTexture = null;
        }
    }
}
