// Stand-in for Unity UI: EventSystem with the standalone input module's pointer handling and the UI/3-D hit test.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private struct UIHit
        {
            public Graphic graphic;
            public Canvas sortingCanvas;
            public Camera camera;
            public int order;
        }

        private static EventSystem s_Current;

        /// <summary>
        /// Drag distance in screen pixels, compared squared in Move; this stub defaults to 5, while
        /// Unity's EventSystem defaults to 10.
        /// </summary>
        [SerializeField] private int m_DragThreshold = 5;

        [NonSerialized] private PointerEventData m_Pointer;
        [NonSerialized] private bool m_Pressed;

#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void HookInput()
        {
            InputSim.Pointer += OnInputPointer;
            EngineLoop.BeforeUpdate += OnBeforeUpdate;
        }
#pragma warning restore CA2255

        // The last enabled EventSystem; one is made when there is none.
        public static EventSystem current
        {
            get
            {
                // Unity returns null here when no EventSystem exists instead of making one.
                if (s_Current == null)
                {
                    GameObject go = new GameObject("EventSystem");
                    s_Current = go.AddComponent<EventSystem>();
                }
                return s_Current;
            }
            set { s_Current = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Current = this;
        }

        protected override void OnDisable()
        {
            // Unlike Unity, which removes a disabled system from its list, s_Current keeps
            // pointing here, so OnInputPointer ignores pointer input until this or another
            // EventSystem is enabled.
            m_Pressed = false;
            base.OnDisable();
        }

        public bool IsPointerOverGameObject()
        {
            // Raycasts the current mouse position afresh; Unity's version asks the current input
            // module whether its last processed pointer is over an object.
            return RaycastTop(Input.mousePosition) != null;
        }

        private static void OnBeforeUpdate()
        {
            Canvas.ForceUpdateCanvases();
        }

        private static void OnInputPointer(TouchPhase phase, Vector2 screen)
        {
            EventSystem system = current;
            if (!system.isActiveAndEnabled)
            {
                return;
            }
            if (phase == TouchPhase.Began)
            {
                system.Press(screen);
            }
            else if (phase == TouchPhase.Moved)
            {
                system.Move(screen);
            }
            else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
            {
                system.Release(screen);
            }
        }

        private RaycastResult FirstHit(Vector2 screen)
        {
            List<RaycastResult> results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = screen }, results);
            return results.Count > 0 ? results[0] : new RaycastResult();
        }

        private void Press(Vector2 screen)
        {
            if (m_Pointer == null)
            {
                m_Pointer = new PointerEventData(this);
            }
            PointerEventData p = m_Pointer;
            p.position = screen;
            p.delta = Vector2.zero;
            p.pressPosition = screen;
            p.eligibleForClick = true;
            p.dragging = false;
            p.pointerCurrentRaycast = FirstHit(screen);
            p.pointerPressRaycast = p.pointerCurrentRaycast;
            GameObject over = p.pointerCurrentRaycast.gameObject;

            // Unity's standalone module also sends enter/exit events, changes the selected object
            // and counts clicks on press; none of that happens here.
            GameObject newPressed = ExecuteEvents.ExecuteHierarchy(over, p, ExecuteEvents.pointerDownHandler);
            if (newPressed == null)
            {
                newPressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            }
            p.pointerPress = newPressed;
            p.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
            if (p.pointerDrag != null)
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.initializePotentialDrag);
            }
            m_Pressed = true;
        }

        private void Move(Vector2 screen)
        {
            if (!m_Pressed)
            {
                return;
            }
            PointerEventData p = m_Pointer;
            p.delta = screen - p.position;
            p.position = screen;
            p.pointerCurrentRaycast = FirstHit(screen);
            if (!p.IsPointerMoving() || p.pointerDrag == null)
            {
                return;
            }
            if (!p.dragging && (p.pressPosition - p.position).sqrMagnitude >= m_DragThreshold * m_DragThreshold)
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.beginDragHandler);
                p.dragging = true;
                p.eligibleForClick = false;
            }
            if (p.dragging)
            {
                if (p.pointerPress != p.pointerDrag)
                {
                    ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
                    p.pointerPress = null;
                }
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.dragHandler);
            }
        }

        // Up to the press target; a click only when released over it and no drag happened.
        private void Release(Vector2 screen)
        {
            if (!m_Pressed)
            {
                return;
            }
            m_Pressed = false;
            PointerEventData p = m_Pointer;
            p.delta = screen - p.position;
            p.position = screen;
            p.pointerCurrentRaycast = FirstHit(screen);
            GameObject over = p.pointerCurrentRaycast.gameObject;
            ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
            // Unity sends a drop event up from the object under the pointer when a drag is
            // released without a click; this stub sends none.
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (p.pointerPress != null && p.pointerPress == clickHandler && p.eligibleForClick)
            {
                ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerClickHandler);
            }
            p.eligibleForClick = false;
            p.pointerPress = null;
            if (p.pointerDrag != null && p.dragging)
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.endDragHandler);
            }
            p.pointerDrag = null;
            p.dragging = false;
        }

        // Everything under the point, top first: UI graphics (overlay canvases, then by camera depth, canvas
        // sortingOrder and later in the hierarchy), then, only if no graphic was hit, the nearest collider seen by
        // each camera with a PhysicsRaycaster (highest depth first).
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Vector2 point = eventData.position;
            List<UIHit> hits = new List<UIHit>();
            List<PhysicsRaycaster> raycasters = new List<PhysicsRaycaster>();
            int order = 0;
            // Every enabled canvas counts here without a GraphicRaycaster component, whereas Unity
            // hits UI only through GraphicRaycasters.
            foreach (GameObject go in new List<GameObject>(EngineLoop.AllGameObjects))
            {
                if (go != null && go.transform.parent == null)
                {
                    Collect(go.transform, point, null, null, null, hits, raycasters, ref order);
                }
            }
            hits.Sort(CompareHits);
            foreach (UIHit hit in hits)
            {
                raycastResults.Add(new RaycastResult
                {
                    gameObject = hit.graphic.gameObject,
                    m_Camera = hit.camera
                });
            }
            // Unity gathers 3-D hits alongside UI hits and sorts them together, rather than
            // skipping them once a graphic is hit.
            if (hits.Count > 0)
            {
                return;
            }
            raycasters.Sort((a, b) => Depth(b.eventCamera).CompareTo(Depth(a.eventCamera)));
            foreach (PhysicsRaycaster raycaster in raycasters)
            {
                Camera cam = raycaster.eventCamera;
                if (cam == null || !cam.isActiveAndEnabled || !cam.pixelRect.Contains(point))
                {
                    continue;
                }
                RaycastHit hit;
                if (Physics.Raycast(cam.ScreenPointToRay(point), out hit, cam.farClipPlane))
                {
                    raycastResults.Add(new RaycastResult
                    {
                        gameObject = hit.collider.gameObject,
                        module = raycaster
                    });
                }
            }
        }

        private static float Depth(Camera cam)
        {
            return cam != null ? cam.depth : float.MinValue;
        }

        private static int CompareHits(UIHit a, UIHit b)
        {
            if ((a.camera == null) != (b.camera == null))
            {
                return a.camera == null ? -1 : 1;
            }
            if (a.camera != null && b.camera != null && a.camera.depth != b.camera.depth)
            {
                return b.camera.depth.CompareTo(a.camera.depth);
            }
            if (a.sortingCanvas.sortingOrder != b.sortingCanvas.sortingOrder)
            {
                return b.sortingCanvas.sortingOrder.CompareTo(a.sortingCanvas.sortingOrder);
            }
            return b.order.CompareTo(a.order);
        }

        // Depth-first walk of the active hierarchy: graphics that take raycasts under an enabled canvas, inside every
        // Mask/RectMask2D above them; and the PhysicsRaycasters met.
        private static void Collect(Transform t, Vector2 point, Canvas root, Canvas sorting, List<RectTransform> clips,
            List<UIHit> hits, List<PhysicsRaycaster> raycasters, ref int order)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelf)
            {
                return;
            }
            Canvas canvas = go.GetComponent<Canvas>();
            if (canvas != null)
            {
                if (!canvas.enabled)
                {
                    return;
                }
                if (root == null)
                {
                    root = canvas;
                    sorting = canvas;
                    canvas.UpdateScreenTransform();
                }
            }
            if (root != null)
            {
                Camera cam = root.EventCamera;
                RectTransform rt = t as RectTransform;
                Mask mask = go.GetComponent<Mask>();
                RectMask2D rectMask = go.GetComponent<RectMask2D>();
                if (rt != null && ((mask != null && mask.enabled) || (rectMask != null && rectMask.enabled)))
                {
                    clips = clips == null ? new List<RectTransform>() : new List<RectTransform>(clips);
                    clips.Add(rt);
                }
                if (InView(cam, point))
                {
                    foreach (Graphic graphic in go.GetComponents<Graphic>())
                    {
                        // A CanvasGroup with blocksRaycasts off does not hide graphics here,
                        // unlike Unity's graphic raycast.
                        if (graphic.enabled && graphic.raycastTarget && rt != null && Contains(rt, point, cam, out _) && InsideClips(clips, point, cam))
                        {
                            hits.Add(new UIHit { graphic = graphic, sortingCanvas = sorting, camera = cam, order = order++ });
                        }
                    }
                }
            }
            foreach (PhysicsRaycaster raycaster in go.GetComponents<PhysicsRaycaster>())
            {
                if (raycaster.enabled)
                {
                    raycasters.Add(raycaster);
                }
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), point, root, sorting, clips, hits, raycasters, ref order);
            }
        }

        private static bool InView(Camera cam, Vector2 point)
        {
            return cam == null || cam.pixelRect.Contains(point);
        }

        private static bool Contains(RectTransform rt, Vector2 point, Camera cam, out Vector3 world)
        {
            Vector2 local;
            world = Vector3.zero;
            if (!RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, point, cam, out world))
            {
                return false;
            }
            local = rt.InverseTransformPoint(world);
            return rt.rect.Contains(local);
        }

        private static bool InsideClips(List<RectTransform> clips, Vector2 point, Camera cam)
        {
            if (clips == null)
            {
                return true;
            }
            foreach (RectTransform clip in clips)
            {
                if (!RectTransformUtility.RectangleContainsScreenPoint(clip, point, cam))
                {
                    return false;
                }
            }
            return true;
        }

        // Not Unity: the top object under a screen point (UI first, then 3-D), or null. The host taps through it.
        public GameObject RaycastTop(Vector2 screen)
        {
            return FirstHit(screen).gameObject;
        }

        // Not Unity: the screen point at the centre of an object: the middle of its RectTransform under a canvas,
        // else Camera.main's view of its collider's (or renderer's) bounds centre, or of its position.
        public static Vector2 ScreenCenterOf(GameObject go)
        {
            RectTransform rt = go.transform as RectTransform;
            Canvas canvas = null;
            for (Transform t = go.transform; rt != null && t != null && canvas == null; t = t.parent)
            {
                canvas = t.GetComponent<Canvas>();
            }
            if (canvas != null)
            {
                Canvas root = canvas.rootCanvas;
                root.UpdateScreenTransform();
                Camera cam = root.EventCamera;
                Vector3[] corners = new Vector3[4];
                rt.GetWorldCorners(corners);
                Vector2 sum = Vector2.zero;
                foreach (Vector3 corner in corners)
                {
                    sum += RectTransformUtility.WorldToScreenPoint(cam, corner);
                }
                return sum / 4f;
            }
            Vector3 world = go.transform.position;
            Collider collider = go.GetComponent<Collider>();
            Renderer renderer = go.GetComponent<Renderer>();
            if (collider != null)
            {
                world = collider.bounds.center;
            }
            else if (renderer != null)
            {
                world = renderer.bounds.center;
            }
            Camera main = Camera.main;
            return main != null ? (Vector2)main.WorldToScreenPoint(world) : new Vector2(world.x, world.y);
        }
    }
}
