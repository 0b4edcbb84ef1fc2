using UnityEngine;

/// <summary>
/// The client's camera rig: it sits at the head of the player the server named for this client.
/// </summary>
public class ClientController : MonoBehaviour
{
    private Player _player;

    public void OnClientConnectedToGameServer(GameObject playerGameObject, Quaternion cameraAngle)
    {
        _player = playerGameObject.GetComponent<Player>();
        transform.position = _player.GetHeadTransform().position;
        transform.rotation = cameraAngle;
    }

    public void OnPlayerHit()
    {
        _player.OnHitByBullet();
    }
}
