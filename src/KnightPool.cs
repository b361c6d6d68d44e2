/*
 * Captures each knight's starting position once, then on every enable shuffles those positions and
 * moves the knights onto them in the new order.
 */
using UnityEngine;

public class KnightPool : MonoBehaviour
{
    public GameObject[] knight;
    public Vector3[] pos;

    void Awake()
    {
        pos = new Vector3[knight.Length];
        for(int i=0;i< pos.Length; i++)
        {
            pos[i] = knight[i].transform.position;
        }
    }

    private void OnEnable()
    {
        Shuffle(pos);
        for (int i = 0; i < pos.Length; i++)
        {
            knight[i].transform.position = pos[i];
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    public void Shuffle<T>(T[] array)
    {
        int n = array.Length;
        while (n > 1)
        {
            // i falls in 0..n-1 before n drops, so with three items slot 2 can swap with any slot.
            var i = Random.Range(0, n--);
            var temp = array[n];
            array[n] = array[i];
            array[i] = temp;
        }
    }
}
