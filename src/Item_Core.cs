using UnityEngine;

/// <summary>
/// The item a bonus pack carries; Name tells the kind ("Pistol", "AK47", "ShotGun").
/// </summary>
public class Item_Core : MonoBehaviour
{
    public string Name;
}
