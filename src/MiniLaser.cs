/*
 * Half of a two-emitter laser. MiniLaserManager links pairs and makes the second emitter main.
 * Each frame, the main emitter builds a quad mesh from its radius renderer to the partner's and
 * stretches the "ray" child's box sensor over that span. It also turns both emitters' animations
 * along the beam. A MinilaserRay on that child fires attacks, and each Attack takes ammo from the
 * partner. When the main emitter's ammo reaches zero, the beam image shrinks away. Start caches
 * the child objects that UpdateRay and the mode resets use.
 */
using UnityEngine;

public class MiniLaser : BaseWeapon
{

    /// <summary>
    /// Set by MiniLaserManager.AddLaser; both emitters of a pair point at each other.
    /// </summary>
    public GameObject connectedLaser = null;

    /// <summary>
    /// Only the main emitter builds, draws and sizes the beam; SetAsMain sets it on the second
    /// emitter of a pair.
    /// </summary>
    bool m_main = false;

    /// <summary>
    /// Beam image's starting x scale; ResetForPlayMode restores it after the shrink animation.
    /// </summary>
    float m_initSizeX = 0;

    float m_rayWidth = 0.1f;
    /// <summary>
    /// Corners of the beam quad in this emitter's local space, rewritten every frame.
    /// </summary>
    Vector3[] m_vertices = new Vector3[4];
    int[] m_triangles = new int[6];
    Mesh m_mesh = null;

    Vector3 m_start = new Vector3();
    Vector3 m_end = new Vector3();
    Vector3 m_direction = new Vector3();

    bool m_rayCreated = false;

    GameObject m_ray = null;

    bool m_drawRay = true;

    BoxCollider2D m_sensor = null;

    GameObject m_weapon = null;

    GameObject m_img = null;
    Animator m_anim = null;

    CircleProgressor m_circleProgressor = null;

    bool m_needHideLaser = false;

    bool m_destroyConnected = true;

    bool m_inAttack = false;

    string m_progressorLayer = "Weapons1Front";
    int m_progressorOrderInLayer = 171;

    private void Start()
    {
        base.Start();
        
        m_ray = transform.Find("ray").gameObject;
        m_img = m_ray.transform.Find("img").gameObject;
        
        m_ray.GetComponent<MinilaserRay>().SetLaser(this);
        m_sensor = m_ray.GetComponent<BoxCollider2D>();
        m_mesh = m_ray.GetComponent<MeshFilter>().mesh;
        m_weapon = transform.Find("minilaser_animation").gameObject;

        m_initSizeX = m_img.transform.localScale.x;

        m_anim = m_weapon.GetComponent<Animator>();

        m_circleProgressor = transform.Find("minilaser_base").Find("circle_progressor").GetComponent<CircleProgressor>();
        // Needs m_circleProgressor, so it is called last.
        ResetProgressorLayer();
    }

    public override void InitLevel(int lvl)
    {
        m_lvl = lvl;

        switch (m_lvl)
        {
            case 1:
                break;
                
            case 2:
                // Level 2 doubles the base damage and allows the boss placement zones.
                m_damage = m_baseDamage * 2;
                m_gridElement.SetMyPlacementMode (GridData.zoneAllForBoss);
                break;
        }

        m_grid.SetZonesVisible(true);
    }

    private void Update()
    {
        base.Update();

        UpdateRay();



    }

    public void SetAsMain()
    {
        m_main = true;
    }

    /// <summary>
    /// Two triangles, 0-1-2 and 0-2-3, cover the four-corner quad.
    /// </summary>
    void SetupTriangles()
    {
        m_triangles[0] = 0;
        m_triangles[1] = 1;
        m_triangles[2] = 2;

        m_triangles[3] = 0;
        m_triangles[4] = 2;
        m_triangles[5] = 3;
    }

    void UpdateRay()
    {

        // The ring is updated only for non-negative ammo.
        if (m_ammo >= 0)
        {
            m_circleProgressor.SetVals(m_ammo, m_maxAmmo);
        }

        if (m_main)
        {
            // At zero ammo with the image still visible, both animators and the idle sound stop
            // and the shrink starts. Shrinking takes Time.deltaTime / 5 off x each frame, so a
            // width of 1 disappears in about 5 seconds.
            if (m_ammo == 0)
            {
                if (m_img.transform.localScale.x > 0)
                {
                    m_needHideLaser = true;
                    m_anim.SetBool("attack", false);
                    SetActiveIdleSound(false);
                    connectedLaser.transform.Find("minilaser_animation").gameObject.GetComponent<Animator>().SetBool("attack", false);
                }
            }

            if (m_needHideLaser)
            {
                m_img.transform.localScale = new Vector3(m_img.transform.localScale.x - Time.deltaTime / 5, m_img.transform.localScale.y, m_img.transform.localScale.z);
            }

            if (m_img.transform.localScale.x <= 0)
            {
                m_needHideLaser = false;
                m_img.SetActive(false);
            }

        }

        // CreateRay sets m_rayCreated before calling back into UpdateRay, which stops it from
        // being called again.
        if (m_main && !m_rayCreated)
        {
            CreateRay();
        }

        // The mesh is cleared every frame, so the preview quad shows only while m_drawRay is true,
        // which ResetForBuildingMode sets and ResetForPlayMode clears.
        m_mesh.Clear();
        if (m_main && m_drawRay)
        {
            // The quad runs along local X from 0 to the distance to the partner, with width 0.1 (y
            // from -0.05 to 0.05). A partner 3 units away gives corners at x = 0 and x = 3.
            m_end = transform.InverseTransformPoint(connectedLaser.transform.Find("radius_renderer").transform.position);

            m_direction = m_end - m_start;

            m_vertices[0] = new Vector3(0, -m_rayWidth / 2, 0);

            m_vertices[1] = new Vector3(0, m_rayWidth / 2, 0);

            m_vertices[2] = new Vector3(m_direction.magnitude, m_rayWidth / 2, 0);

            m_vertices[3] = new Vector3(m_direction.magnitude, -m_rayWidth / 2, 0);


            m_mesh.vertices = m_vertices;
            m_mesh.triangles = m_triangles;

            // The angle is the beam's local angle plus this emitter's z rotation, reflected as 360
            // - angle when mirrored. Direction (0, 1) at z = 0 gives 90, or 270 when mirrored.
            float angle = Mathf.Atan2(m_direction.y, m_direction.x) * Mathf.Rad2Deg + transform.eulerAngles.z;

            if (transform.localScale.x < 0)
			{
                angle = 360 - angle;
			}




            m_weapon.transform.eulerAngles = new Vector3(0, 0, angle);

            // Later calls override earlier ones. The partner gets angle + 180 when both scales are
            // 1 or both are -1, and plain angle when exactly one of them is -1.
            if (transform.localScale.x == -1) {
                connectedLaser.GetComponent<MiniLaser>().RotateOn(angle);
            } else {
                connectedLaser.GetComponent<MiniLaser>().RotateOn(angle + 180);
            }
            if (connectedLaser.transform.localScale.x == -1)
            {
                connectedLaser.GetComponent<MiniLaser>().RotateOn(angle);
            }

            if (transform.localScale.x == -1)
            {
                if (connectedLaser.transform.localScale.x == -1)
                {
                    connectedLaser.GetComponent<MiniLaser>().RotateOn(angle + 180);
                }
            }


            m_ray.transform.eulerAngles = new Vector3(0, 0, angle);




            // The sensor is as long as the beam and offset by half of it, so it starts at the
            // emitter. A length of 3 gives size 3 and offset 1.5.
            m_sensor.size = new Vector2(m_direction.magnitude, m_sensor.size.y);
            m_sensor.offset = new Vector2(m_direction.magnitude / 2, 0);
        }
    }

    public void RotateOn(float angle)
    {
        m_weapon.transform.eulerAngles = new Vector3(0, 0, angle);
    }

    /// <summary>
    /// Stops the animation and sound, hides the image, brings back the preview mesh and fills the
    /// ring.
    /// </summary>
    protected override void ResetForBuildingMode()
    {
        m_anim.SetBool("attack", false);
        m_img.SetActive(false);
        m_drawRay = true;

        m_circleProgressor.SetVals(1, 1);

        SetActiveIdleSound(false);
    }

    protected override void ResetForPlayMode()
    {
        
        m_anim.SetBool("attack", true);
        SetActiveIdleSound(true);

        if (m_main)
        {
            m_img.SetActive(true);

            // The image's y scale is the sensor length minus 1, and the image is centered along
            // the beam. A length of 3 gives y scale 2 at x = 1.5.
            m_img.transform.localScale = new Vector3(m_initSizeX, (m_sensor.size.x)*1f-1f, m_img.transform.localScale.z);
            m_img.transform.localPosition = new Vector3(m_sensor.size.x / 2, 0, 0);
        }

        m_drawRay = false;


        // A pair is counted when either emitter is a child of the grid block.
        GameObject block = m_grid.GetBlock();
        if (block && m_main)
        {
            if (transform.parent == block.transform || connectedLaser.transform.parent == block.transform)
            {
                
                Achievement103.IncMinilasersCount();
            }
        }

    }

    public override void Place()
	{
        if (m_main && !m_rayCreated)
        {
        }
    }
    public void CreateRay()
    {
        m_rayCreated = true;

        m_start = transform.Find("radius_renderer").localPosition;

        SetupTriangles();

        UpdateRay();
    }

    public bool GetDestroyConnected()
    {
        return m_destroyConnected;
    }

    public void ResetDestroyConnected()
    {
        m_destroyConnected = false;
    }

    public GameObject GetConnectedPart()
    {
        return connectedLaser;
    }



    public void SetActiveIdleSound(bool value)
    {
        if (value)
        {
            if (_audioSource != null)
            {
                SoundManager.SetIdleSound(_audioSource, WeaponSoundType.LASER_WALL_IDLE, 0.1f, false, 1);
            }
        }
        else
        {
            if (_audioSource != null)
            {
                if (_audioSource.isPlaying) {
                    _audioSource.Stop ();
                }
            }
        }
    }

    /// <summary>
    /// Besides base.Attack, each hit takes one ammo from the partner emitter.
    /// </summary>
    protected override void Attack(RagdollPart _part, float distance)
    {
        base.Attack(_part, distance);

        connectedLaser.GetComponent<MiniLaser>().m_ammo--;
    }

    public override void SetProgressorLayer(string _layerName)
    {
        base.SetProgressorLayer(_layerName);
        // With layer "Weapons1Front" the ring is drawn at order 271, otherwise at 171.
        if (m_progressorLayer == "Weapons1Front")
        {
            transform.Find("minilaser_base").Find("circle_progressor").GetComponent<CircleProgressor>().SetLayer(_layerName, m_progressorOrderInLayer+100);

        }
        else
        {
            transform.Find("minilaser_base").Find("circle_progressor").GetComponent<CircleProgressor>().SetLayer(_layerName, m_progressorOrderInLayer);
        }
    }

    public override void ResetProgressorLayer()
    {
        base.ResetProgressorLayer();


        // Leaves the layer alone while the weapon is held by the mouse.
        if (m_isInMouse)
            return;
        m_circleProgressor.SetLayer(m_progressorLayer, m_progressorOrderInLayer);
    }

}
