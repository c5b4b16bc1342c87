// Stand-in for the game's marketing service: events and content requests are logged, not sent.
using UnityEngine;

public class UpsightController
{
    public static UpsightController Instance = new UpsightController();

    public void EndedLevel(bool won)
    {
        Debug.Log("Upsight: ended level, won " + won);
    }

    public void RequestContent(string placement)
    {
        Debug.Log("Upsight: content " + placement);
    }

    public void BoughtPlane()
    {
        Debug.Log("Upsight: bought plane");
    }

    public void UpgradedPlane()
    {
        Debug.Log("Upsight: upgraded plane");
    }
}
