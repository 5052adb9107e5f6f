/*
 * Swaps the LoginSettingModel held in SerializeUtils.dic to show that HasPermition reads its
 * Permission map. It is false with no map, true for a name mapped to true, and false for a name
 * mapped to false or not listed.
 */
using System.Collections.Generic;
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Xunit;

namespace TELREBEX.Client.Tests
{
    /// <summary>
    /// Utils/UserPermition.cs: every permission-gated button asks HasPermition.
    /// </summary>
    public class UserPermitionTests
    {
        [Fact]
        public void OnlyANameMappedToTrueHasPermission()
        {
            // The dictionary is reached through the type, so this replaces the settings seen by
            // any code in the process.
            SerializeUtils.dic[typeof(LoginSettingModel)] = new LoginSettingModel();
            Assert.False(UserPermition.HasPermition("Add"));
            SerializeUtils.dic[typeof(LoginSettingModel)] = new LoginSettingModel
            {
                Permission = new Dictionary<string, bool> { { "Add", true }, { "Delete", false } }
            };
            Assert.True(UserPermition.HasPermition("Add"));
            Assert.False(UserPermition.HasPermition("Delete"));
            Assert.False(UserPermition.HasPermition("Edit"));
        }
    }
}
