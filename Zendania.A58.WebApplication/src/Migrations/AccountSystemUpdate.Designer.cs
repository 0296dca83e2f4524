using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Linq;
using System.Resources;
namespace Zendania.A58.WebApplication.Migrations
{
    using System.Data.Entity;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class AccountSystemUpdate : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AccountSystemUpdate));

        public override void Up()
        {
        }

        public override void Down()
        {
        }

        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
            var accountsToRemove = new List<Tuple<AccountSystemType, int, int>>()
            {
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaEinheitscodePro, 2, 2680) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaEinheitscodePro, 6, 8043) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaEinheitscodePro, 9, 6000) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaEinheitscodePro, 9, 9300) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaEinheitscodePro, 9, 9310) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaEinheitscodePro, 9, 9320) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaEinheitscodePro, 9, 9721) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaEinheitscodePro, 9, 9722) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2500) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2510) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2520) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2530) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2540) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2550) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2560) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2570) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2580) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2590) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2595) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2600) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2610) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2620) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2630) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2640) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2650) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2660) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, 2670) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeBiogasPro, 2, 1200) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeBiogasPro, 9, 6000) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeBiogasPro, 9, 9300) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeBiogasPro, 9, 9310) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeBiogasPro, 9, 9320) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeBiogasPro, 9, 9721) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeBiogasPro, 9, 9722) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeWeinbauPro, 6, 8043) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeWeinbauPro, 9, 6000) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeWeinbauPro, 9, 9300) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeWeinbauPro, 9, 9310) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeWeinbauPro, 9, 9320) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeWeinbauPro, 9, 9721) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeWeinbauPro, 9, 9722) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGartenbauPro, 2, 2680) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGartenbauPro, 6, 8800) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGartenbauPro, 6, 8810) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGartenbauPro, 6, 8820) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGartenbauPro, 6, 8830) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGartenbauPro, 6, 8840) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGartenbauPro, 6, 8850) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGartenbauPro, 9, 6000) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGartenbauPro, 9, 6010) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGartenbauPro, 9, 6020) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGartenbauPro, 9, 6030) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGenossenschaftPro, 2, 2680) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGenossenschaftPro, 3, 3960) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGenossenschaftPro, 6, 8043) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGenossenschaftPro, 9, 6000) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGenossenschaftPro, 9, 9300) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGenossenschaftPro, 9, 9310) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGenossenschaftPro, 9, 9320) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGenossenschaftPro, 9, 9721) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGenossenschaftPro, 9, 9722) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2500) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2510) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2520) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2530) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2540) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2550) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2560) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2570) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2580) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2590) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2595) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2600) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2610) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2620) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2630) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2640) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2650) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2660) },
                { new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, 2670) }
            };

            accountsToRemove.AddRange(Enumerable.Range(9330, 391).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaEinheitscodePro, 9, i)));
            accountsToRemove.AddRange(Enumerable.Range(9730, 81).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaEinheitscodePro, 9, i)));
            accountsToRemove.AddRange(Enumerable.Range(2680, 7216).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 2, i)));
            accountsToRemove.AddRange(Enumerable.Range(3430, 2161).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGewerbePro, 5, i)));

            accountsToRemove.AddRange(Enumerable.Range(9330, 391).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeBiogasPro, 9, i)));
            accountsToRemove.AddRange(Enumerable.Range(9730, 81).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeBiogasPro, 9, i)));

            accountsToRemove.AddRange(Enumerable.Range(9330, 391).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeWeinbauPro, 9, i)));
            accountsToRemove.AddRange(Enumerable.Range(9730, 81).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeWeinbauPro, 9, i)));

            accountsToRemove.AddRange(Enumerable.Range(6000, 1491).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGartenbauPro, 3, i)));
            accountsToRemove.AddRange(Enumerable.Range(8000, 1811).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGartenbauPro, 9, i)));

            accountsToRemove.AddRange(Enumerable.Range(9330, 391).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGenossenschaftPro, 9, i)));
            accountsToRemove.AddRange(Enumerable.Range(9730, 81).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeGenossenschaftPro, 9, i)));

            accountsToRemove.AddRange(Enumerable.Range(2680, 7216).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 2, i)));
            accountsToRemove.AddRange(Enumerable.Range(3430, 2161).Select(i => new Tuple<AccountSystemType, int, int>(AccountSystemType.zendaniaCodeSteuerberaterPro, 5, i)));

            foreach (var group in accountsToRemove.GroupBy(i => i.Item1))
            {
                var accountSystem = context.AccountSystems.Include(system => system.Accounts).Include(system => system.Accounts.Select(a => a.AccountGroup)).Include(system => system.Accounts.Select(a => a.AccountCode)).FirstOrDefault(system => (int)system.AccountSystemType == (int)group.Key);
                if (accountSystem == null) continue;
                foreach (var item in group)
                {
                    foreach (var account in accountSystem.Accounts.Where(a => a.AccountGroup.Number == item.Item2 && a.AccountCode.Number == item.Item3).ToArray())
                    {
                        accountSystem.Accounts.Remove(account);
                    }
                }
            }
            context.SaveChanges(false);
        }

        string IMigrationMetadata.Id
        {
            get { return "202104270611439_AccountSystemUpdate"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>(); }
        }
    }
}
