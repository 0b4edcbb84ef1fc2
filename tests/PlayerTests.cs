/*
 * Rebuilds the example scene before each test and checks its outcomes: the shot hides Near, the
 * camera sits at Near's head, and the firing delay holds back a second shot.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the example's scene and checks its jobs.
/// </summary>
public class PlayerTests
{
    public PlayerTests()
    {
        // Scene is static, so objects left by an earlier test's Main would otherwise stay in it
        // and be returned by Find.
        GameObject.Scene.Clear();
        Program.Main();
    }

    private static Renderer Body(string name) => GameObject.Find(name).GetComponent<Renderer>();

    [Fact]
    public void ShotHidesNearestPlayerAndCameraFollowsIt()
    {
        // The constructor has already run Main, so the shot it fires has already hidden Near.
        Assert.False(Body("Near").enabled);
        Assert.True(Body("Far").enabled && Body("Shooter").enabled);
        Transform camera = GameObject.Find("ClientControllerObject").transform;
        Assert.Equal(new Vector3(4, 1.7f, 0), camera.position);
        Assert.Equal(new Quaternion { y = 1 }, camera.rotation);
        Body("Near").enabled = true;
        // Calls OnPlayerShot directly; Near's owner index matches Network.player, so the hit RPC
        // reaches Near and hides it again.
        GameObject.Find("GameManager").GetComponent<NetworkingManager>().OnPlayerShot(GameObject.Find("Near"));
        Assert.False(Body("Near").enabled);
    }

    [Fact]
    public void FiringDelayHoldsTheNextShot()
    {
        GameObject.Scene.Remove(GameObject.Find("ClientControllerObject"));
        Body("Near").enabled = true;
        Player shooter = GameObject.Find("Shooter").GetComponent<Player>();
        // With 0.5 s per Update, the test expects the shot after one Update to leave Near shown
        // and the shot after a second Update to hide it.
        Time.deltaTime = 0.5f;
        Program.SendToAll("Update");
        shooter.TryFireBullet();
        Assert.True(Body("Near").enabled);
        Program.SendToAll("Update");
        shooter.TryFireBullet();
        Assert.False(Body("Near").enabled);
    }
}
