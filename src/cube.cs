using UnityEngine;

public class cube : MonoBehaviour
{
    public float r_speed;
    GameObject child;

    /// <summary>
    /// GameObject.Find with a path needs a root named "cube". If it is absent, child stays null and
    /// Update throws.
    /// </summary>
    void Start()
    {
        //자식 오브젝트는 아래와 같은 형식으로 찾아서 넣어줘야 합니다.
        child = GameObject.Find("cube/child");

    }

    // Update is called once per frame
    void Update()
    {
        // Degrees per frame, so the spin speed follows the frame rate.
        child.transform.Rotate(r_speed, r_speed/2, r_speed);
    }
}
