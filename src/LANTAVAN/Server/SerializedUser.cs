/*
 * Component that serializes a User together with a separate array of owned hammers.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using LANTAVAN.Server.Local;

namespace LANTAVAN.Server {
    public class SerializedUser : MonoBehaviour {
        [SerializeField]
        public User localUser;

        [SerializeField]
        public ObscuredInt[] hammersOwned;
    }
}
