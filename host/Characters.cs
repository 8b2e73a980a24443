/*
 * Builds the three character prefabs from one method, picked by prefab name. Each root gets a
 * character control that carries its id, an animator, dress and animation components, a box
 * collider for touches, a shadow child, a bone chain, and a body whose face renderers hold new
 * meshes with a set number of blend shapes. Build.Prefab marks the root before any component is
 * added, and each child made through Build.Go is parented before its components, so the whole tree
 * wakes together with its root.
 */
using UnityEngine;

namespace Host
{
    // The character prefabs: the parts that the character code finds or reads, the face with its blend
    // shapes, a collider to touch, and no art.
    public static class Characters
    {
        [Prefab("player_prefabs")]
        [Prefab("groom_prefabs")]
        [Prefab("flowergirl_prefabs")]
        static GameObject Character(string name)
        {
            GameObject root = Build.Prefab(name);
            // Any name other than the first two maps to Flowergirl, so this chain covers all three
            // registered names.
            GameCharacterID id = name == "player_prefabs" ? GameCharacterID.Bridge
                : name == "groom_prefabs" ? GameCharacterID.Bridgroom : GameCharacterID.Flowergirl;
            // Set writes the id by reflection, reaching non-public members too; it throws
            // ArgumentException if neither CCCharacterControl nor any base of it has a member of
            // that name.
            Build.Set(root.AddComponent<CCCharacterControl>(), "m_CharacterID", id);
            root.AddComponent<Animator>();
            root.AddComponent<CCCharacterDress>();
            root.AddComponent<CCCharacterAnimation>();
            BoxCollider box = root.AddComponent<BoxCollider>();
            // Centre 0.9 and height 1.8 make the box span y 0 to 1.8, standing on the root's
            // origin.
            box.center = new Vector3(0, 0.9f, 0);
            box.size = new Vector3(0.6f, 1.8f, 0.4f);
            Build.Go("shadow", root, typeof(CCCharacterShadow));
            GameObject bone = Build.Go("Bone", root);
            GameObject main = Build.Go("MainBone", bone);
            GameObject neck = Build.Go("Neck", main, new Vector3(0, 1.5f, 0));
            GameObject hand = Build.Go("HandBone", main, new Vector3(-0.3f, 1f, 0));
            GameObject right = Build.Go("rightHand", main, new Vector3(0.3f, 1f, 0));
            Build.Go("RingFingerBone", hand);
            // The component goes on Bone only after the chain under it exists.
            bone.AddComponent<CCCharacterBoneControl>();
            GameObject body = Build.Go("body", root);
            CCCharacterBody b = body.AddComponent<CCCharacterBody>();
            b.m_HeadMeshRenderer = Face("head", neck, 24);
            b.m_EyeMeshRenderer = Face("eye", neck, 6);
            b.m_EyelashMeshRenderer = Face("eyelash", neck, 6);
            b.m_bodyMeshRenderer = Build.Go("body_mesh", body, typeof(SkinnedMeshRenderer)).GetComponent<Renderer>();
            b.m_MessyHair = Build.Go("messyhair", body);
            b.m_MessyHair.SetActive(false);
            return root;
        }

        static SkinnedMeshRenderer Face(string name, GameObject parent, int blendShapes)
        {
            SkinnedMeshRenderer r = Build.Go(name, parent, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
            Mesh mesh = new Mesh();
            mesh.name = name;
            // The count set here is what GameHost's tree printer walks when it lists blend-shape
            // weights.
            mesh.blendShapeCount = blendShapes;
            r.sharedMesh = mesh;
            return r;
        }
    }
}
