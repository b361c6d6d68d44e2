/*
 * Copies the positions of platformParent's children from server to clients: the server writes each
 * child's world position as a JSON list of [x, y, z] lists and sends it through a client RPC, and
 * clients write the positions back by child index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Facebook.MiniJSON;

public class PlatformController : NetworkBehaviour
{
    public GameObject platformParent;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void UpdatePlatformOnServer()
    {
        string dataAll = string.Empty;
        List<object> data = new List<object>();
        for (int i = 0; i < platformParent.transform.childCount; i++)
        {
            var pos = platformParent.transform.GetChild(i).transform.position;
            data.Add(new List<object> { pos.x, pos.y, pos.z });
        }
        dataAll = Json.Serialize(data);
        RpcUpdatePlatform(dataAll, GetComponent<NetworkIdentity>().netId.Value);
    }
    void UpdatePlatformOnClient(string data)
    {
        List<object> deserializedJson = Json.Deserialize(data) as List<object>;
        // Entries match children by index, so both sides need the same children in the same order;
        // Convert.ToSingle turns the parsed boxed numbers into floats.
        for (int i = 0; i < platformParent.transform.childCount; i++)
        {
            var pos = (List<object>)deserializedJson[i];
            platformParent.transform.GetChild(i).transform.position = new Vector3(System.Convert.ToSingle(pos[0]), System.Convert.ToSingle(pos[1]), System.Convert.ToSingle(pos[2]));
        }

    }
    [ClientRpc]
    public void RpcUpdatePlatform(string data,uint id)
    {
        Debug.Log("Update Platform");
        // The server already holds the real positions, so only clients apply them.
        if(!isServer){
             UpdatePlatformOnClient(data);
        }
       
    }
}
