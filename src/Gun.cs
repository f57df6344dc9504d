/*
 * Resolves a fired shot in physics time. isShot raises a flag, and the next FixedUpdate casts one
 * ray from RayOffset and clears the flag, unless ChangeView.Pause is set. The hit then goes to the
 * spark and bullet-hole step and to the CCTV, enemy, light and object handlers in turn, and each
 * handler checks the hit's layer or tag itself. CreateCartridge is a separate shell-ejection
 * effect.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    public GameObject CCTV_Audio;

    public Sound Audio;

    /// <summary>
    /// Pending-shot flag. While the game is paused it stays set, so the shot is cast once play
    /// resumes.
    /// </summary>
    bool Shot;
    public GameObject Cartridge;
    public Transform CartridgeParent;
    public Transform CartridgeNextParent;

    public Transform RayOffset;

    public GameObject Bullet_Hole;
    public GameObject Spark;
    public Transform SparkParent;

    public GameObject Glass;

    [HideInInspector]public Vector3 Knife_Pos;
    [HideInInspector] public bool Knife;
    [HideInInspector] public Vector3 Knife_Rot;

    [HideInInspector] public Transform target;
    [HideInInspector] public bool Dead_Enemy;

    Vector3 Dir;

    public GameObject Feather;
    public GameObject Wood;

    void Start()
    {
        Knife = false;
        Shot = false;
        Dead_Enemy = false;
        Dir = Vector3.zero;
    }

    void FixedUpdate()
    {
        if (!ChangeView.Pause)
        {
            if (Shot)
            {
                RaycastHit hit;

                // Bit mask of the named layers. It is inverted below so the ray ignores them and
                // can hit any other layer.
                int layerMask = 1 << LayerMask.NameToLayer("Scanned_Enemy") 
                    | 1 << LayerMask.NameToLayer("Knife") | 1 << LayerMask.NameToLayer("ammo")
                    | 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Gun")
                    | 1 << LayerMask.NameToLayer("Door");

                layerMask = ~layerMask;

                // Does the ray intersect any objects excluding the player layer

                if (Physics.Raycast(RayOffset.position, RayOffset.forward, out hit, Mathf.Infinity, layerMask))
                {
                    Debug.DrawRay(RayOffset.position, RayOffset.forward * 100, Color.red);

                    if (hit.collider != null)
                    {
                        Dir = hit.point;
                        Shot = false;

                        // Wood hits get no spark or hole here. Object_Hit spawns wood debris for
                        // them instead.
                        if (hit.transform.gameObject.tag != "Wood") {
                        Destroy(Instantiate(Spark, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal), SparkParent), 4);

                        // Only the metal sound depends on this check. The bullet hole below is
                        // made for every non-Wood hit, Glass and Pillow included.
                        if (hit.transform.gameObject.tag != "Glass" && hit.transform.gameObject.tag != "Pillow")
                            Audio._3D_SOUND_PLAY(Sound.E_3D_Sound.METAL, hit.point);
                            Create_Bullet_Hole(hit);
                        }

                        CCTV_Hit(hit);

                        Enemy(hit);

                        Hit_Light(hit);

                        Object_Hit(hit);


                    }


                }
            else{
                // A miss still uses up the shot, so one isShot call yields at most one ray.
                Shot = false;
                }

            }
        }
    }

    public void isShot()
    {
        Shot = true;
    }

    public void CreateCartridge()
    {
        GameObject ob = Instantiate(Cartridge, CartridgeParent.position, CartridgeParent.rotation, CartridgeParent);
        // The impulse is (right + up) times a random 6 to 14, because -right - up is scaled by 0.3
        // to 0.7 and then by -20. For example, 0.5 gives (right + up) * 10.
        ob.GetComponent<Rigidbody>().AddForce((CartridgeParent.right * -1 - CartridgeParent.up) * Random.Range(0.3f, 0.7f) * -20f, ForceMode.Impulse);
        ob.transform.parent = CartridgeNextParent;
    }

    public void Create_Bullet_Hole(RaycastHit Hit)
    {
        // No hole is placed while the Player object's Kill.Kill flag is true.
        if (!GameObject.Find("Player").GetComponent<Player>().Kill.Kill)
        {
            // Offsetting by 0.001 along the normal places the decal just above the surface instead
            // of inside it, and its up axis points out of the surface.
            GameObject hole = Instantiate(Bullet_Hole, Hit.point + Hit.normal * 0.001f, Quaternion.FromToRotation(Vector3.up, Hit.normal), SparkParent);
            hole.transform.localScale = new Vector3(0.05481542f, 0.05481542f, 0.05481542f);
            // Parenting to the hit object makes the hole move with it until it is destroyed after
            // seven seconds.
            hole.transform.parent = Hit.transform;
            Destroy(hole, 7f);
        }
    }

	private void CCTV_Hit(RaycastHit Hit)
	{
		// Every layer-10 hit flags the UI and plays a metal sound. Only the part names below can
		// switch a camera off.
		if (Hit.transform.gameObject.layer == 10)
		{
                Player_UI.Hit = true;

			Audio._3D_SOUND_PLAY(Sound.E_3D_Sound.METAL, Hit.point);

			// The CCTV component sits at a different depth for each part: two levels up from body,
			// three from head and one from Tail.
			if (Hit.transform.name == "body")
			{
				// Off makes the shutdown happen once, so later hits on a dead camera skip the
				// light, smoke and audio.
				if (!Hit.transform.parent.parent.GetComponent<CCTV>().Off)
				{
					Hit.transform.parent.parent.GetComponent<CCTV>().Off = true;
					Hit.transform.parent.parent.GetComponent<CCTV>().Light.gameObject.SetActive(false);
					Hit.transform.parent.parent.GetComponent<CCTV>().Light_Offset.gameObject.SetActive(false);
					Hit.transform.parent.parent.GetComponent<CCTV>().Smoke.Play();
					var cctv_audio = Instantiate(CCTV_Audio, Hit.transform.parent.position, Quaternion.identity, Hit.transform.parent.parent);
					cctv_audio.GetComponent<AudioSource>().Play();
					Destroy(cctv_audio, 7f);
				}
			}
			else if (Hit.transform.name == "head")
			{
				if (!Hit.transform.parent.parent.parent.GetComponent<CCTV>().Off)
				{
					Hit.transform.parent.parent.parent.GetComponent<CCTV>().Off = true;
					Hit.transform.parent.parent.parent.GetComponent<CCTV>().Light.gameObject.SetActive(false);
					Hit.transform.parent.parent.parent.GetComponent<CCTV>().Light_Offset.gameObject.SetActive(false);
					Hit.transform.parent.parent.parent.GetComponent<CCTV>().Smoke.Play();
					var cctv_audio = Instantiate(CCTV_Audio, Hit.transform.parent.parent.parent.position, Quaternion.identity, Hit.transform.parent.parent.parent.parent);
					cctv_audio.GetComponent<AudioSource>().Play();
					Destroy(cctv_audio, 7f);
				}
			}
			else if (Hit.transform.name == "Tail")
			{
				if (!Hit.transform.parent.GetComponent<CCTV>().Off)
				{
					Hit.transform.parent.GetComponent<CCTV>().Off = true;
					Hit.transform.parent.GetComponent<CCTV>().Light.gameObject.SetActive(false);
					Hit.transform.parent.GetComponent<CCTV>().Light_Offset.gameObject.SetActive(false);
					Hit.transform.parent.GetComponent<CCTV>().Smoke.Play();
					var cctv_audio = Instantiate(CCTV_Audio,Hit.transform.parent.position, Quaternion.identity, Hit.transform.parent.parent);
					cctv_audio.GetComponent<AudioSource>().Play();
					Destroy(cctv_audio, 7f);
				}
			}
		}
	}

	private void Enemy(RaycastHit Hit)
	{
		if (Hit.transform.gameObject.layer == 17)
		{
                Player_UI.Hit = true;

			Hit.transform.GetComponent<Auto_Hp>().Sync_Hp();
			// The hit-point check comes after the Sync_Hp call, and zero or below marks the enemy
			// dead. Hits on other layers leave Dead_Enemy unchanged.
			Dead_Enemy = Hit.transform.GetComponent<Auto_Hp>().Hp.Hp <= 0f;
		}
    }

    void Hit_Light(RaycastHit Hit)
    {
        if (Hit.transform.gameObject.tag == "Light")
        {
            // Off guards against repeat hits, so glass and sound play only on the first shot at a
            // lit light.
            if (!Hit.transform.GetComponent<Top_Light>().Off)
            {
                Destroy(Instantiate(Glass, Hit.point, Quaternion.FromToRotation(Vector3.forward, Hit.normal), Hit.transform), 5);
                Hit.transform.GetComponent<Top_Light>().Off = true;
                Audio._3D_SOUND_PLAY(Sound.E_3D_Sound.GLASS, Hit.point);
            }
        }
    }

    void Object_Hit(RaycastHit Hit)
    {
        if (Hit.transform.gameObject.tag == "Glass")
        {
            Destroy(Instantiate(Glass, Hit.point, Quaternion.FromToRotation(Vector3.forward, Hit.normal), Hit.transform), 5);
            Audio._3D_SOUND_PLAY(Sound.E_3D_Sound.GLASS, Hit.point);
        }

        if (Hit.transform.gameObject.tag == "Pillow")
            Destroy(Instantiate(Feather, Hit.point, Quaternion.FromToRotation(Vector3.forward, Hit.normal), SparkParent), 10);

        if (Hit.transform.gameObject.tag == "Wood")
            Destroy(Instantiate(Wood, Hit.point, Quaternion.FromToRotation(Vector3.forward, Hit.normal), SparkParent), 10);


        if (Hit.transform.gameObject.layer == 23)
        {
		// On layer 23, the parent's first child is moved to the hit object's position and shown.
		// The hit object is removed at once and the parent after ten seconds.
		Hit.transform.parent.GetChild(0).position = Hit.transform.position;
            Hit.transform.parent.GetChild(0).gameObject.SetActive(true);
            Destroy(Hit.transform.parent.gameObject, 10);
            Destroy(Hit.transform.gameObject);
        }
    }
}
