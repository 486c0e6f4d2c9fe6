/*
 * Builds a case-insensitive map from tenant names to Windows logon details, filled once in the
 * constructor and only read afterwards. Built-in entries come first, then lines from
 * configured_tenants.conf beside the executing assembly, then two more built-in entries. Each add
 * lowercases the name and assigns by indexer, so a later entry replaces an earlier one of the same
 * name. GetTenantInfo returns null for unknown names, which ConfiguredTenantManagement turns into
 * a ScriptSecurityException.
 */
namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Common.Diagnostics;

    public class HardcodedTenants : IConfiguredTenants
    {
        private readonly string _baseDir;
        private readonly Dictionary<string, TenantUserInfo> _tenants;

        private static readonly Logger Logger = Logger.GetAssemblyLogger<HardcodedTenants>();

        public HardcodedTenants(string baseDir)
        {
            _baseDir = baseDir;
            _tenants = new Dictionary<string, TenantUserInfo>();
            AddTenant("TU01", "TU01", "<password>");
            AddTenant("hardcodedTenant2", "TU02", "<password>");
            AddTenant("demoTenant", "tenant01@tenants.example", "<password>");

            // The working directory is only logged; the file is looked up next to the assembly
            // instead.
            string currentDir = Directory.GetCurrentDirectory();
            Logger.LogInfo("current directory = {0}", currentDir);
            currentDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Logger.LogInfo("current assemblyDir = {0}", currentDir);
            string confFile = Path.Combine(currentDir, "configured_tenants.conf");
            if (File.Exists(confFile))
            {
                Logger.LogInfo("Looking for tenants in the config file: '{0}'", confFile);
                AddConfiguredTenants(confFile);
            }
            else
            {
                Logger.LogInfo("Searched for but did not find a tenant configuration file with the path '{0}'", confFile);
            }

            // Added after the file, so these replace any file line naming the same tenant.
            AddTenant("hardcodedTenant1", "TU01", "<password>");
            AddTenant("hardcodedTenant3", "TU_hard03", "<password>");
        }

        private void AddConfiguredTenants(string filename)
        {
            string[] lines = File.ReadAllLines(filename);
            foreach (string line in lines)
            {
                // A line must be exactly name, user and password separated by single spaces; a
                // blank line gives one token and a double space adds an empty token, so both are
                // skipped.
                string[] tokens = line.Split(' ');
                if (tokens.Length != 3)
                {
                    Logger.LogWarning("Cannot read tenant line: {0}", line);
                    continue;
                }

                // Keys are lowercased but this check uses the name as written, so it only logs for
                // lowercase names; AddTenant replaces the entry either way.
                if (_tenants.ContainsKey(tokens[0]))
                {
                    Logger.LogInfo("Replace tenant entry '{0}'", tokens[0]);
                    _tenants.Remove(tokens[0]);
                }

                AddTenant(tokens[0], tokens[1], tokens[2]);
                Logger.LogInfo("Adding Tenant '{0}', with username {1}", tokens[0], tokens[1]);
            }
        }

        private void AddTenant(string tenant, string user, string pwd)
        {
            _tenants[tenant.ToLowerInvariant()] = TenantUserInfo.CreateTenantUserInfo(user, SecureStringConverter.ToSecureString(pwd));
        }

        public List<string> GetTenantNames()
        {
            return _tenants.Keys.ToList();
        }

        public TenantUserInfo GetTenantInfo(string tenant)
        {
            // Matches the lowercased keys, so "TU01" and "tu01" find the same entry.
            string tenantLower = tenant.ToLowerInvariant();
            if (_tenants.ContainsKey(tenantLower))
            {
                return _tenants[tenantLower];
            }

            return null;
        }
    }
}
