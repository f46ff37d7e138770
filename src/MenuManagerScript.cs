using UnityEngine;

/// <summary>
/// Menu navigation between the shop panels.
/// </summary>
public class MenuManagerScript : MonoBehaviour
{
    public PanelGemsScript panelGems;

    public void GoShopGems()
    {
        panelGems.Show();
    }
}
