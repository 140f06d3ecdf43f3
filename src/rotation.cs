/*
 * Moves a 2D rigidbody by rotating positions about a point. Start turns it to 90 degrees. Orbit
 * rotates the position about the origin and advances its angle. Teleport turns the velocity and
 * relocates and turns the body relative to a given anchor.
 */
using UnityEngine;

public class rotation : MonoBehaviour
{
    private Rigidbody2D m_rigidbody;
    private float angle = 45;

    void Start()
    {
        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();
        m_rigidbody.MoveRotation(90);
    }

    private void Orbit()
    {
        // Each call rotates the current position about the origin by the whole current angle,
        // which starts at 45. The angle then grows by 0.1 and wraps once it exceeds 360.
        Vector2 anchorPoint = new Vector2(0, 0);
        Quaternion rotation = Quaternion.identity;
        rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        Vector2 point = m_rigidbody.position - anchorPoint;
        point = rotation * point;
        point = point + anchorPoint;
        m_rigidbody.MovePosition(point);
        m_rigidbody.MoveRotation((rotation * new Vector3(0, 0, m_rigidbody.rotation)).z);

        angle += 0.1f;
        if (angle > 360)
            angle -= 360;
    }

    /// <summary>
    /// Turns the velocity 90 degrees, then moves the body so the anchor lands on _pos and turns it
    /// 90 degrees about _pos.
    /// </summary>
    public void Teleport(Vector2 _pos, Vector3 _anhorPos)
    {
        // Velocity (vx, vy) becomes (-vy, vx), a 90-degree counter-clockwise turn: (1, 0) becomes
        // (0, 1).
        m_rigidbody.velocity = new Vector2(-m_rigidbody.velocity.y, m_rigidbody.velocity.x);

        // Subtracting this offset from _pos places the anchor onto _pos. Example: with _pos (0, 0)
        // and offset (1, 0), the point is (-1, 0), and rotating it 90 degrees about _pos gives (0,
        // -1).
        Vector2 offset = _anhorPos - gameObject.GetComponent<Rigidbody2D>().transform.position;

        gameObject.GetComponent<Rigidbody2D>().MovePosition(_pos - offset);

        Vector2 _point = _pos - offset;
        Vector2 _anchorPoint = _pos;

        Quaternion rotation = Quaternion.identity;
        rotation = Quaternion.AngleAxis(90, Vector3.forward);

        Vector2 point = _point - _anchorPoint;
        point = rotation * point;
        point = point + _anchorPoint;

        // Both MovePosition calls target the next physics step, so this rotated point is where the
        // body ends up. Its rotation gains the same 90 degrees.
        gameObject.GetComponent<Rigidbody2D>().MovePosition(point);
        gameObject.GetComponent<Rigidbody2D>().MoveRotation(gameObject.GetComponent<Rigidbody2D>().rotation + rotation.eulerAngles.z);
    }
}
