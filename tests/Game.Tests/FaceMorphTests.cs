/*
 * Plays the face morph scene through the host and checks three things. Its six items change the
 * main character's body color or head blend shapes, the chosen index is stored in the record state
 * model, and a locked item only prints a rewarded video request. Items() looks the buttons up
 * again on every call, so a call made after a category tap sees the buttons present at that
 * moment. The last part leaves for the map and comes back to check that the stored face choice is
 * still selected and still applied.
 */
using System.Linq;
using Host;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class FaceMorphTests
    {
        private static FaceMorphItemButton[] Items()
        {
            return GameHost.Find("Content").GetComponentsInChildren<FaceMorphItemButton>();
        }

        /// <summary>
        /// The index is 1-based and matches each item's own index field, so TapItem(1) taps array
        /// element 0 and TapItem(6) taps element 5.
        /// </summary>
        private static void TapItem(int index)
        {
            GameHost.Tap(EventSystem.ScreenCenterOf(Items()[index - 1].gameObject));
        }

        [Fact]
        public void ItemsMorphTheBrideKeepTheChoiceAndLockedOnesOfferTheVideo()
        {
            using var s = new HostSession();
            GameMainController.EnterScene(GameSceneID.FaceMorph);
            s.Run("wait 1");
            // The scene opens with five category buttons and the six color items showing first.
            Assert.Equal(5, Object.FindObjectsOfType<FaceMorphCategoryButton>().Length);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Items().Select(i => i.index));
            Assert.All(Items(), i => Assert.Equal(FaceMorphType.a_Color, i.type));

            CCCharacterBody body = GameHost.Find("MainCharacterRoot").GetComponentInChildren<CCCharacterBody>();
            TapItem(1);
            Assert.Equal(CCTool.Color255To1(155, 155, 155, 255), body.m_bodyMeshRenderer.material.color);
            Assert.Equal(1, GameData.Instance.recordStateModel.GetInt("FACEMORPHTYPE_SKIN"));

            s.Run("tap Category_face", "wait 1");
            Assert.All(Items(), i => Assert.Equal(FaceMorphType.b_Face, i.type));
            // Face item 2 is locked, so it applies nothing: weight 12 stays 0 and the stored face
            // choice stays 3 rather than becoming 2.
            TapItem(2);
            Assert.Contains("ShowRV video: AllItems FaceMorph_face_003", s.Output);
            Assert.Equal(0f, body.m_HeadMeshRenderer.GetBlendShapeWeight(12));
            Assert.Equal(3, GameData.Instance.recordStateModel.GetInt("FACEMORPHTYPE_FACE"));
            TapItem(6);
            Assert.Equal(100f, body.m_HeadMeshRenderer.GetBlendShapeWeight(12));
            Assert.Equal(0f, body.m_HeadMeshRenderer.GetBlendShapeWeight(15));
            Assert.Equal(6, GameData.Instance.recordStateModel.GetInt("FACEMORPHTYPE_FACE"));

            GameMainController.EnterScene(GameSceneID.Map);
            s.Run("wait 2");
            GameMainController.EnterScene(GameSceneID.FaceMorph);
            s.Run("wait 1", "tap Category_face", "wait 1");
            // After the round trip, item 6 is the only one with an active Select child, and its
            // blend shape weight is still on the head.
            Assert.Equal(new[] { 6 }, Items().Where(i => i.transform.Find("Select").gameObject.activeSelf).Select(i => i.index));
            Assert.Equal(100f, body.m_HeadMeshRenderer.GetBlendShapeWeight(12));
        }
    }
}
