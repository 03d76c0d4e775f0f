/*
 * Sits on a child of a character and turns a collision into a snap and a death report. The contact
 * offset is rounded to its main axis, and this circle collider is turned off so no further reports
 * follow. The parent then snaps one cell in that direction, and CollisionReport decides whether
 * the hit kills.
 */
using UnityEngine;

public class CharacterDeathMonitor : MonoBehaviour
{
    CharacterControler character;
    // Start is called before the first frame update
    void Start()
    {
        if (!transform.parent.TryGetComponent(out character))
        {
            Debug.LogError(name + " cannot find parent CharacterControler component.");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        Debug.DrawLine(transform.position, col.GetContact(0).point, Color.red, 5000);
        Vector3 diff = col.GetContact(0).point - (Vector2)transform.position;
        Vector3 dir = Vector3.zero;
        // The larger component picks the axis: a contact offset of (0.3, -0.7) gives down.
        if (Mathf.Abs(diff.x) > Mathf.Abs(diff.y))
        {
            if (diff.x > 0)
            {
                dir = Vector3.right;
            }
            else
            {
                dir = Vector3.left;
            }
        }
        else
        {
            if (diff.y > 0)
            {
                dir = Vector3.up;
            }
            else
            {
                dir = Vector3.down;
            }
        }
        // GameManagement.LoadCheckpoint turns this collider back on.
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        character.SnapInDirection(dir);
        character.CollisionReport(col.gameObject);
    }
}
