// Stand-in for the Windows ACL store, which Mono refuses (RegistryKey and DirectoryInfo
// Get/SetAccessControl throw PlatformNotSupportedException there). Built only off Windows.
// It declares, inside the WinLockLess assembly, the framework types that WinLockLess.cs calls,
// under their own full names, so the compiler takes these (warning CS0436), with only the
// members that WinLockLess.cs calls. Keys and values live in Mono's own registry; the rules of
// each key and folder are kept in a text file under one store folder, one rule a line. Nothing
// enforces a Deny rule: that is the system's work.
namespace System.Security.AccessControl
{
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Principal;

    internal abstract class StoredSecurity
    {
        // account, rights, type, inheritance and propagation, tab-separated.
        private readonly List<string[]> rules = new List<string[]>();

        /// <summary>
        /// All three arguments are ignored in this stub, and every stored rule comes back with an
        /// NTAccount identity. The framework drops explicit or inherited rules when asked to, and
        /// translates each identity to targetType.
        /// </summary>
        public AuthorizationRuleCollection GetAccessRules(bool includeExplicit, bool includeInherited, Type targetType)
        {
            AuthorizationRuleCollection collection = new AuthorizationRuleCollection();
            foreach (string[] rule in this.rules)
            {
                collection.AddRule(this.NewRule(new NTAccount(rule[0]), int.Parse(rule[1]), (AccessControlType)int.Parse(rule[2]), (InheritanceFlags)int.Parse(rule[3]), (PropagationFlags)int.Parse(rule[4])));
            }
            return collection;
        }

        internal void Load(string name)
        {
            string file = StoreFile(name);
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    this.rules.Add(line.Split('\t'));
                }
            }
        }

        internal void Save(string name)
        {
            File.WriteAllLines(StoreFile(name), this.rules.ConvertAll(rule => string.Join("\t", rule)));
        }

        protected void Add(AccessRule rule, int rights)
        {
            this.Remove(rule, rights);
            this.rules.Add(new string[] { rule.IdentityReference.Value, rights.ToString(), ((int)rule.AccessControlType).ToString(), ((int)rule.InheritanceFlags).ToString(), ((int)rule.PropagationFlags).ToString() });
        }

        protected bool Remove(AccessRule rule, int rights)
        {
            return this.rules.RemoveAll(r => r[0].Equals(rule.IdentityReference.Value, StringComparison.OrdinalIgnoreCase) && r[1] == rights.ToString() && r[2] == ((int)rule.AccessControlType).ToString()) > 0;
        }

        protected abstract AccessRule NewRule(IdentityReference identity, int rights, AccessControlType type, InheritanceFlags inheritance, PropagationFlags propagation);

        private static string StoreFile(string name)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WinLockLess.acl");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, Uri.EscapeDataString(name));
        }
    }

    internal class RegistrySecurity : StoredSecurity
    {
        public void ModifyAccessRule(AccessControlModification modification, AccessRule rule, out bool modified)
        {
            int rights = (int)((RegistryAccessRule)rule).RegistryRights;
            if (modification == AccessControlModification.Add)
            {
                this.Add(rule, rights);
                modified = true;
            }
            else
            {
                modified = this.Remove(rule, rights);
            }
        }

        protected override AccessRule NewRule(IdentityReference identity, int rights, AccessControlType type, InheritanceFlags inheritance, PropagationFlags propagation)
        {
            return new RegistryAccessRule(identity, (RegistryRights)rights, inheritance, propagation, type);
        }
    }

    internal class DirectorySecurity : StoredSecurity
    {
        /// <summary>
        /// The stub drops any stored rule with the same account, type and exact rights, whatever
        /// its flags, and then appends this one. The framework's AddAccessRule instead merges the
        /// rights into a rule with the same account, type and flags.
        /// </summary>
        public void AddAccessRule(FileSystemAccessRule rule)
        {
            this.Add(rule, (int)rule.FileSystemRights);
        }

        public bool RemoveAccessRule(FileSystemAccessRule rule)
        {
            return this.Remove(rule, (int)rule.FileSystemRights);
        }

        protected override AccessRule NewRule(IdentityReference identity, int rights, AccessControlType type, InheritanceFlags inheritance, PropagationFlags propagation)
        {
            return new FileSystemAccessRule(identity, (FileSystemRights)rights, inheritance, propagation, type);
        }
    }
}

namespace System.IO
{
    using System.Security.AccessControl;

    internal class DirectoryInfo
    {
        private readonly string path;

        public DirectoryInfo(string path)
        {
            if (path.Length == 0)
            {
                throw new ArgumentException("Empty path name is not legal.", "path");
            }
            this.path = path;
        }

        public DirectorySecurity GetAccessControl()
        {
            return this.GetAccessControl(AccessControlSections.Access);
        }

        /// <summary>
        /// includeSections is ignored here, and only the access rules are loaded. The framework
        /// reads just the sections it is asked for.
        /// </summary>
        public DirectorySecurity GetAccessControl(AccessControlSections includeSections)
        {
            if (!Directory.Exists(this.path) && !File.Exists(this.path))
            {
                throw new DirectoryNotFoundException("Could not find a part of the path '" + this.path + "'.");
            }
            DirectorySecurity security = new DirectorySecurity();
            security.Load(this.path);
            return security;
        }

        public void SetAccessControl(DirectorySecurity directorySecurity)
        {
            directorySecurity.Save(this.path);
        }
    }
}

namespace Microsoft.Win32
{
    using System.Security.AccessControl;

    internal class RegistryKey
    {
        private readonly RegistryHive hive;

        private readonly string name;

        private RegistryKey(RegistryHive hive, string name)
        {
            this.hive = hive;
            this.name = name;
        }

        // Both views are the same key here.
        public static RegistryKey OpenBaseKey(RegistryHive hKey, RegistryView view)
        {
            return new RegistryKey(hKey, "");
        }

        /// <summary>
        /// The stub opens the key whatever the permission check and rights. The framework opens it
        /// with those rights and throws when they are not granted.
        /// </summary>
        public RegistryKey OpenSubKey(string name, RegistryKeyPermissionCheck permissionCheck, RegistryRights rights)
        {
            return this.OpenSubKey(name);
        }

        public RegistryKey OpenSubKey(string name)
        {
            var hiveKey = this.hive == RegistryHive.CurrentUser ? Registry.CurrentUser : Registry.LocalMachine;
            using (var key = hiveKey.OpenSubKey(this.Under(name)))
            {
                return key == null ? null : new RegistryKey(this.hive, this.Under(name));
            }
        }

        public RegistryKey CreateSubKey(string subkey)
        {
            var hiveKey = this.hive == RegistryHive.CurrentUser ? Registry.CurrentUser : Registry.LocalMachine;
            hiveKey.CreateSubKey(this.Under(subkey)).Close();
            return new RegistryKey(this.hive, this.Under(subkey));
        }

        public object GetValue(string name)
        {
            var hiveKey = this.hive == RegistryHive.CurrentUser ? Registry.CurrentUser : Registry.LocalMachine;
            using (var key = hiveKey.OpenSubKey(this.name))
            {
                return key.GetValue(name);
            }
        }

        public RegistrySecurity GetAccessControl(AccessControlSections includeSections)
        {
            RegistrySecurity security = new RegistrySecurity();
            security.Load(this.hive + "\\" + this.name);
            return security;
        }

        public void SetAccessControl(RegistrySecurity registrySecurity)
        {
            registrySecurity.Save(this.hive + "\\" + this.name);
        }

        /// <summary>
        /// This is empty in the stub, since it never holds a handle. The framework's Close releases
        /// the key's handle.
        /// </summary>
        public void Close()
        {
        }

        private string Under(string subkey)
        {
            return this.name.Length == 0 ? subkey : this.name + "\\" + subkey;
        }
    }
}
