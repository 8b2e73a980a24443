/*
 * Colour bar that slides horizontally between x 0 (shown) and x 120 (hidden) when
 * DressColorBarShowSignal fires. It re-initialises every child swatch when DressColorInitSignal
 * delivers an item. While the bar is shown, a swatch click selects that swatch, dresses the main
 * character and saves the character's outfit. Clicks while it is hidden are ignored.
 */
using System.Collections;
using strange.extensions.context.api;
using TabTale;
using UnityEngine;

public class DressColorControl : GameView
{
	private const float ShowPos = 0f;

	private const float HidePos = 120f;

	private Coroutine m_MoveCoroutine;

	[SerializeField]
	private GameObject m_Collider;

	private DressColorButton[] m_buttons;

	private bool Inited;

	/// <summary>
	/// Starts true, so the first Show does nothing and the first Hide snaps into place.
	/// </summary>
	private bool InShow = true;

	[Inject]
	public DressColorInitSignal m_ColorInitSignal { get; set; }

	[Inject]
	public DressColorBarShowSignal m_ShowSingal { get; set; }

	[Inject]
	public CCCharacterManager m_CharacterManager { get; set; }

	protected override void AddListeners()
	{
		base.AddListeners();
		m_ColorInitSignal.AddListener(ColorButtonInit);
		m_ShowSingal.AddListener(SetEnable);
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		m_ColorInitSignal.RemoveListener(ColorButtonInit);
		m_ShowSingal.RemoveListener(SetEnable);
	}

	protected override void Start()
	{
		base.Start();
		InitColor();
	}

	private void InitColor()
	{
		m_buttons = GetComponentsInChildren<DressColorButton>();
		foreach (DressColorButton dressColorButton in m_buttons)
		{
			// Assignment, not +=, so this control is each swatch's only click listener.
			dressColorButton.onColorClick = OnColorClick;
		}
	}

	private void OnColorClick(DressColorButton button)
	{
		if (InShow)
		{
			button.SetSelected();
			button.AddDress();
			m_CharacterManager.SaveCharacterDress(m_CharacterManager.MainCharacter);
		}
	}

	private void SetEnable(bool enable)
	{
		if (enable)
		{
			Show();
		}
		else
		{
			Hide();
		}
	}

	private void Show()
	{
		if (InShow)
		{
			return;
		}
		InShow = true;
		if (m_MoveCoroutine != null)
		{
			StopCoroutine(m_MoveCoroutine);
		}
		m_MoveCoroutine = StartCoroutine(Move(ShowPos, false));
	}

	private void Hide()
	{
		if (InShow)
		{
			InShow = false;
			if (m_MoveCoroutine != null)
			{
				StopCoroutine(m_MoveCoroutine);
			}
			m_MoveCoroutine = StartCoroutine(Move(HidePos, true));
		}
	}

	private IEnumerator Move(float end, bool colliderEnable)
	{
		// The first move jumps straight to the target, with no tween and no collider change.
		if (!Inited)
		{
			Inited = true;
			base.transform.SetLocal_X(end);
		}
		else
		{
			m_Collider.SetActive(true);
			// Speed is 380 units per second, so moving from 0 to 120 takes 120/380, about 0.32 s.
			// The collider is on during the motion and afterwards stays on only when hidden.
			float time = Mathf.Abs(base.transform.localPosition.x - end) / 380f;
			CCAction.MoveLocalX(base.gameObject, end, time, LeanTweenType.linear);
			yield return new WaitForSeconds(time);
			m_Collider.SetActive(colliderEnable);
		}
	}

	private void ColorButtonInit(CCDressItemData itemdata)
	{
		foreach (DressColorButton dressColorButton in m_buttons)
		{
			dressColorButton.Init(itemdata);
		}
	}
}
