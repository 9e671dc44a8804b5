/*
 * Holds inspector-assigned sprite and material lists that other scripts index by ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class RessourcesManager : MonoBehaviour
{
    public List<Sprite> Avatars;
    public List<Sprite> RoleCards;
    public List<Sprite> WireCards;
    public List<Material> AvatarMaterials;
}
