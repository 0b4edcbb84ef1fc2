using UnityEngine;

/// <summary>
/// Lives on the GameManager object and tells a shot player's client that it was hit.
/// </summary>
public class NetworkingManager : MonoBehaviour
{
    public void OnPlayerShot(GameObject playerGameObject)
    {
        NetworkView networkView = playerGameObject.GetComponent<NetworkView>();
        networkView.RPC("RPCOnClientHitByBullet", networkView.owner);
    }
}
