/*
 * Builds a scene with a networking manager, a camera rig and three players at x = 8, 4 and 0, then
 * runs it in a fixed order. It broadcasts Start, delivers the connection RPC to Near, broadcasts
 * LateUpdate and has Shooter fire once. Finally it logs whether each player's renderer is still
 * enabled and where the camera ended up.
 */
using UnityEngine;

/// <summary>
/// Plays the engine's part.
/// </summary>
public static class Program
{
    public static GameObject CreatePlayer(string name, float x, float aim, int owner)
    {
        GameObject player = new(name);
        player.transform.position = new(x, 1, 0);
        // The stub's RPC delivers only when the target index equals Network.player.index, which is
        // 0 by default, so Near (owner 0) is the only player whose RPCs reach its scripts.
        player.AddComponent<NetworkView>().owner = new() { index = owner };
        player.AddComponent<SphereCollider>();
        player.AddComponent<Renderer>();
        // The stub indexes bones by HumanBodyBones order: 0 is RightLowerArm at (x, 1.3, 0), 1 is
        // RightHand at (x + aim, 1.3, 0) and 2 is LeftEye at (x, 1.7, 0); for Shooter, hand minus
        // arm is (1, 0, 0).
        player.AddComponent<Animator>().bones = new Transform[]
        {
            new() { position = new(x, 1.3f, 0) },
            new() { position = new(x + aim, 1.3f, 0) },
            new() { position = new(x, 1.7f, 0) }
        };
        return player.AddComponent<Player>().gameObject;
    }

    /// <summary>
    /// Reaches every object in Scene, which each GameObject constructor appends to, so it only
    /// covers objects created before the call.
    /// </summary>
    public static void SendToAll(string message) => GameObject.Scene.ForEach(gameObject => gameObject.SendMessage(message));

    public static void Main()
    {
        new GameObject("GameManager").AddComponent<NetworkingManager>();
        Transform camera = new GameObject("ClientControllerObject").AddComponent<ClientController>().transform;
        GameObject far = CreatePlayer("Far", 8, -1, 1);
        GameObject near = CreatePlayer("Near", 4, -1, 0);
        GameObject shooter = CreatePlayer("Shooter", 0, 1, 2);
        SendToAll("Start");
        // The test expects this to leave the camera at Near's third bone, (4, 1.7, 0), with
        // rotation y = 1.
        near.GetComponent<NetworkView>().RPC("RPCOnClientConnectedToGameServer", Network.player, "Near", new Quaternion { y = 1 });
        SendToAll("LateUpdate");
        shooter.GetComponent<Player>().TryFireBullet();
        foreach (GameObject player in new[] { far, near, shooter })
        {
            Debug.Log(player.name + (player.GetComponent<Renderer>().enabled ? " shown" : " hidden"));
        }

        Debug.Log($"Camera at {camera.position.x}, {camera.position.y}, {camera.position.z}");
    }
}
