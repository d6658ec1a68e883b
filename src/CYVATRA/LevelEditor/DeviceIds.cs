/*
 * The ids of the devices a player uses, as kept in the cloud save.
 */
using System;
using System.Collections.Generic;

namespace CYVATRA.LevelEditor
{
    [Serializable]
    public class DeviceIds
    {
        public List<string> deviceIds = new List<string>();
    }
}
