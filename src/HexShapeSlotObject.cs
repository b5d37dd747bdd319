/*
 * Holds one shape in a slot and animates it. StartShaking waits seven seconds, after which Update
 * wobbles the shape about the z axis for as long as shakable stays true. MoveToLocation makes
 * Update glide it to a target and grow its children to full scale, then destroy it on arrival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HexShapeSlotObject : MonoBehaviour {
    [SerializeField] public HexShape shape;
    public int slotIndex;
    public Vector2 centerOffset;

    private bool shake;
    private bool shakable = true;

    private bool move;
    private Vector3 target;

    private float t;
    private void Update() {
        if (shake && shakable) {
            Shake();
        }

        if (move) {
            // t grows by 5 per second and reaches 1 after 0.2 s. Each Lerp starts from the current
            // position, so the glide speeds up; once t is 1 or more, Lerp returns target exactly
            // and the equality check below destroys the object.
            t += Time.deltaTime / 0.2f;
            transform.position = Vector3.Lerp(this.transform.position, target, t);

            foreach (Transform child in transform) {
                child.localScale = Vector3.Lerp(child.localScale, Vector3.one, t);
            }

            if (transform.position == target) {
                Destroy(this.gameObject);
            }
        }
    }

    public void Shake() {
        Vector3 _zAxis = Vector3.zero; 
        // The wobble runs only in the second second of each 2-second cycle. PingPong over 0..10
        // minus 5 swings between -5 and 5 degrees, and the other second holds rotation at zero.
        if(Time.time % 2  > 1) {
            _zAxis.z = Mathf.PingPong (Time.time * 100, 10) - 5;
        } else {
            _zAxis.z = 0;
        }
        this.transform.rotation = Quaternion.Euler(_zAxis);
    }

    public void SetShakable (bool shakable) {
        this.shakable = shakable;
    }

    public void StartShaking () {
        StartCoroutine (SetShaking ());
    }

    private IEnumerator SetShaking () {
        yield return new WaitForSeconds (7);
        shake = true;
    }

    public void MoveToLocation (Vector3 target) {
        t = 0;
        move = true;
        this.target = target;
    }
}
