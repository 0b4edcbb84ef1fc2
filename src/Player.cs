/*
 * Unity component for a networked player avatar that caches its components and the GameManager's
 * NetworkingManager in Start, counts down a firing cooldown each frame, and rebuilds an aim ray
 * from the right forearm bones in LateUpdate. TryFireBullet casts that ray to find the nearest
 * other Player, hides it and reports the hit to the networking manager. The two RPC handlers pass
 * connection and hit events to a ClientController found by object name, and do nothing when none
 * exists.
 */
using UnityEngine;

/// <summary>
/// This is the main script for the player.
/// </summary>
public class Player : MonoBehaviour
{
    public float MovementSpeed = 2.0f;
    public float FiringDelay = 0.75f;
    public int MaxBullets = 6;

    private bool _cardboardInstantiated;
    private Rigidbody _rigidBody;
    private NetworkView _networkView;
    private Animator _animator;
    private Renderer _renderer;

    private NetworkingManager _networkingManager;

    private Transform _headBoneTransform;
    private Vector3 _aimStartPosition;
    private Vector3 _aimDirection;

    private float _bulletFiredCooldown;
    private int _bulletsLeft;

	// Use this for initialization
	void Start () 
    {
        _cardboardInstantiated = false;

        _rigidBody = GetComponent<Rigidbody>();
        _networkView = GetComponent<NetworkView>();
        _renderer = GetComponentInChildren<Renderer>();

        _networkingManager = GameObject.Find("GameManager").GetComponent<NetworkingManager>();

        _animator = GetComponentInChildren<Animator>();
        // The left eye bone stands in for the head and is what GetHeadTransform returns.
        _headBoneTransform = _animator.GetBoneTransform(HumanBodyBones.LeftEye);

        _bulletFiredCooldown = 0.0f;
        _bulletsLeft = MaxBullets;
	}

    void Update()
    {
        // The cooldown drops by frame time and is clamped at zero, so TryFireBullet's check opens
        // again once it reaches zero; for example, the 0.75 s delay at 60 fps lasts about 45
        // frames.
        if (_bulletFiredCooldown > 0.0f)
        {
            _bulletFiredCooldown -= Time.deltaTime;
            if (_bulletFiredCooldown < 0.0f)
            {
                _bulletFiredCooldown = 0.0f;
            }
        } 
    }

    /// <summary>
    /// This runs after animation has posed the skeleton, so the aim follows the current pose; the
    /// direction is the elbow-to-wrist vector and is normalized only where it is used.
    /// </summary>
    void LateUpdate()
    {
        // https://gamedev.stackexchange.com/questions/80476/shooting-a-laser-beam-in-the-direction-the-players-arm-is-pointing
        Transform elbowBone = _animator.GetBoneTransform(HumanBodyBones.RightLowerArm);
        Transform wristBone = _animator.GetBoneTransform(HumanBodyBones.RightHand);

        _aimStartPosition = wristBone.position;
        _aimDirection = wristBone.position - elbowBone.position;

        Debug.DrawRay(_aimStartPosition, _aimDirection.normalized * 100.0f, Color.red);
    }

    public void OnHitByBullet()
    {
        _renderer.enabled = false;
    }

    void OnGUI()
    {
    }
	
    void FixedUpdate() 
    {
    }

    void ReadInput()
    {
    }

    public Transform GetHeadTransform()
    {
        return _headBoneTransform;
    }

    public void TryFireBullet()
    {
        if (_bulletFiredCooldown > 0.0f)
        {
            return;
        }

        // The cooldown starts before the raycast, so a shot that misses still uses up the delay.
        _bulletFiredCooldown = FiringDelay;

        Debug.Log("Bullet fired.");

        // Raycast from the wrist out in the direction pointed by the lower arm.
        RaycastHit[] hits = Physics.RaycastAll(new Ray(_aimStartPosition, _aimDirection.normalized), float.MaxValue);

        // RaycastAll returns hits in no guaranteed order, so they are sorted nearest first.
        System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        // Only the nearest Player other than the shooter is hit; the shooter's own colliders and
        // objects that are not players are passed over rather than blocking the shot.
        foreach (RaycastHit hit in hits)
        {
            GameObject hitGameObject = hit.transform.gameObject;
            if (hitGameObject)
            {
                Player p = hitGameObject.GetComponent<Player>();
                if (p && p != this)
                {
                    p.OnHitByBullet();
                    _networkingManager.OnPlayerShot(hitGameObject);
                    break;
                }
            }
        }
    }

    private ClientController TryGetCurrentClientController()
    {
        // The search by name runs on every call and gives null when the object is absent.
        GameObject clientControllerGO = GameObject.Find("ClientControllerObject");
        if (clientControllerGO)
        {
            return clientControllerGO.GetComponent<ClientController>();
        }

        return null;
    }

    [RPC]
    private void RPCOnClientConnectedToGameServer(string playerObjectName, Quaternion cameraAngle)
    {
        ClientController cc = TryGetCurrentClientController();
        if (cc)
        {
            cc.OnClientConnectedToGameServer(gameObject, cameraAngle);
        }
    }

    [RPC]
    private void RPCOnClientHitByBullet()
    {
        ClientController cc = TryGetCurrentClientController();
        if (cc)
        {
            cc.OnPlayerHit();
        }
    }
}
