/*
 * Each test builds its own App.exe.config in a fresh temporary folder with Start, which brings up
 * a component framework holding UserLogin, UserManager, RightsManager and CountingCheck. The tests
 * then work only through the services that framework hands out. Users and roles are written to
 * users.bin and roles.bin in that folder. Tests that call Terminate and then Start again read back
 * what the first framework stored. CountingCheck keeps its state in static fields, so a test that
 * changes them has to set them back.
 */
namespace Syritia.Tests.UserManagement
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Principal;
    using System.Windows.Forms;
    using Syritia.Components;
    using Syritia.Internal.UserManagement;
    using Syritia.UserManagement;
    using Syritia.UserManagementUI;
    using Xunit;

    /// <summary>An outside check that a right expression names by its component name.</summary>
    public sealed class CountingCheck : SyritiaComponent, IAuthorizationRuleCheck
    {
        /// <summary>
        /// Static, so the value that a test sets reaches every later framework that loads this
        /// check; the volatility test resets it to Stable at its end.
        /// </summary>
        public static ResultVolatility Kind = ResultVolatility.Stable;
        /// <summary>
        /// Counts the HasRight calls; being static, it counts across frameworks, and tests set it
        /// to 0 before they count.
        /// </summary>
        public static int Calls;

        public ResultVolatility Volatility
        {
            get { return Kind; }
        }

        /// <summary>
        /// The right name is ignored: the answer depends only on the context, for example true for
        /// "granted" and false for "other" or null.
        /// </summary>
        public bool HasRight(string accessRight, object context)
        {
            Calls++;
            return "granted".Equals(context);
        }
    }

    /// <summary>
    /// The user management as the main program's configuration lists it: UserLogin, UserManager and
    /// RightsManager, with users.bin and roles.bin in a folder of the test's own.
    /// </summary>
    [Collection("UserManagement")]
    public class UserManagementTests : IDisposable
    {
        /// <summary>
        /// A role system name, configured in Start as a UserRole; the right in AdminRight has
        /// exactly this role as its expression.
        /// </summary>
        private const string Admin = "Syritia.UserAdministrator";
        private const string AdminRight = "Syritia.UserAdministration";
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets a folder of its own under a
        /// new GUID.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "um" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set by Start; a test that starts twice calls Terminate on the first framework before
        /// replacing it.
        /// </summary>
        private SyritiaComponentFramework framework;

        public UserManagementTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        /// <summary>
        /// Deletes the folder recursively, taking users.bin, roles.bin and the written config with
        /// it.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        private string UsersFile
        {
            get { return Path.Combine(this.folder, "users.bin"); }
        }

        private string RolesFile
        {
            get { return Path.Combine(this.folder, "roles.bin"); }
        }

        private T Service<T>()
        {
            return (T)this.framework.GetService(typeof(T));
        }

        /// <summary>
        /// For example, Component("X", "S") gives &lt;Component Type="X,
        /// Syritia.UserManagementImpl"&gt;&lt;Service&gt;S&lt;/Service&gt;&lt;/Component&gt;; with
        /// no services there are no Service elements.
        /// </summary>
        private static string Component(string type, params string[] services)
        {
            return "<Component Type=\"" + type + ", Syritia.UserManagementImpl\">"
                + string.Concat(services.Select(s => "<Service>" + s + "</Service>")) + "</Component>";
        }

        /// <summary>
        /// The default expression lets both configured roles edit projects; the volatility test
        /// passes an expression that names CountingCheck, so evaluating it consults that check.
        /// </summary>
        private void Start(string projectEditExpression = "FDT.Engineer OR Syritia.UserAdministrator")
        {
            const string Handler = " type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.ComponentsImpl\" />";
            // Every one of these sections is declared with the same handler, and each section
            // below carries the type that reads it.
            string[] sections = { "Syritia.SyritiaComponentFramework.Components", "Syritia.UserLogin", "Syritia.UserManagement", "Syritia.UserManagement.UserRoles", "Syritia.UserManagement.AccessRights" };
            string config = "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>"
                + string.Concat(sections.Select(s => "<section name=\"" + s + "\"" + Handler)) + "</configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Type=\"Syritia.ComponentFramework.SyritiaComponentFramework, Syritia.ComponentsImpl\"><Service>Syritia.Components.ICommonResourceService2, Syritia.Components</Service></Component>"
                + Component("Syritia.UserManagement.UserLogin", "Syritia.UserManagement.IUserLogin, Syritia.UserManagement", "Syritia.UserManagement.IWindowsUserLinkAdministration, Syritia.UserManagement")
                + Component("Syritia.UserManagement.UserManager", "Syritia.UserManagement.IAuthentication, Syritia.UserManagement", "Syritia.UserManagement.IUserAdministration, Syritia.UserManagement", "Syritia.UserManagement.IRoleAccess, Syritia.UserManagement")
                + Component("Syritia.UserManagement.RightsManager", "Syritia.Components.IAuthorizationService, Syritia.Components", "Syritia.UserManagement.IRightAdministration, Syritia.UserManagement")
                + "<Component Type=\"Syritia.Tests.UserManagement.CountingCheck, Syritia.Tests\" LoadOnDemand=\"true\" />"
                + "</Syritia.SyritiaComponentFramework.Components>"
                + "<Syritia.UserLogin type=\"Syritia.UserManagement.UserLoginConfiguration, Syritia.UserManagementImpl\"><UserLogin AuthenticationFile=\"" + this.UsersFile + "\" GoodPasswordQuality=\"10\" /></Syritia.UserLogin>"
                + "<Syritia.UserManagement type=\"Syritia.UserManagement.UserManagementConfiguration, Syritia.UserManagementImpl\"><UserManagement UserRolesFile=\"" + this.RolesFile + "\" /></Syritia.UserManagement>"
                + "<Syritia.UserManagement.UserRoles type=\"Syritia.UserManagement.UserRoleConfiguration, Syritia.UserManagementImpl\">"
                + "<UserRole SystemName=\"Syritia.UserAdministrator\" DisplayName=\"User administrator\" /><UserRole SystemName=\"FDT.Engineer\" DisplayName=\"Engineer\" /></Syritia.UserManagement.UserRoles>"
                + "<Syritia.UserManagement.AccessRights type=\"Syritia.UserManagement.AccessRightConfiguration, Syritia.UserManagementImpl\">"
                + "<AccessRight SystemName=\"Syritia.UserAdministration\" Expression=\"Syritia.UserAdministrator\" />"
                + "<AccessRight SystemName=\"Project.Edit\" Expression=\"" + projectEditExpression + "\" /></Syritia.UserManagement.AccessRights>"
                + "</configuration>";
            // The config is written before the framework is created, because the framework reads
            // it from this path; the User.config path is passed but never written.
            string path = Path.Combine(this.folder, "App.exe.config");
            File.WriteAllText(path, config);
            this.framework = new SyritiaComponentFramework(path, Path.Combine(this.folder, "User.config"));
            // Turns every error that the framework reports through this event into an exception
            // thrown from the handler.
            this.framework.UnexpectedException += (s, e) => { throw new Exception(e.Message, e.Exception); };
            this.framework.Init();
        }

        /// <summary>
        /// Roles are picked by system name from the configured ones; a name that matches none is
        /// dropped, and with no names the user gets an empty role list.
        /// </summary>
        private IIdentity AddUser(string name, params string[] roles)
        {
            var users = this.Service<IUserAdministration>();
            IIdentity user = users.CreateUser(name);
            users.SetUserRoles(user, users.Roles.Where(r => roles.Contains(r.SystemName)).ToList());
            return user;
        }

        /// <summary>
        /// Single throws unless exactly one command has this OriginalName; the state is read with a
        /// null context.
        /// </summary>
        private static CommandStates State(object component, string command)
        {
            return ((SyritiaComponent)component).Commands.Cast<Command>().Single(c => c.OriginalName == command).GetCommandState(null);
        }

        [Fact]
        public void FirstStartCreatesTheAdminWhoLogsInWithAnEmptyPassword()
        {
            // The users file does not exist yet, so the user store starts empty.
            this.Start();
            var users = this.Service<IUserAdministration>();
            Assert.Empty(users.Users);

            // What the main program does at StartupCompleted on an empty user store.
            this.AddUser("admin", Admin, "FDT.Engineer");
            // A newly created user has an empty password, so an empty string logs in.
            Assert.True(this.Service<IUserLogin>().Authenticate(users.Users.Single().Name, string.Empty));

            Assert.Equal("admin", this.Service<IAuthentication>().Identity.Name);
            Assert.True(this.Service<IAuthorizationService>().HasRight(AdminRight));
            // Both files exist after the first user is added and logged in.
            Assert.True(File.Exists(this.UsersFile) && File.Exists(this.RolesFile));
        }

        [Fact]
        public void UsersAndTheirRolesAreKeptInTheFilesAndReadAtTheNextStart()
        {
            this.Start();
            var users = this.Service<IUserAdministration>();
            this.AddUser("admin", Admin);
            IIdentity bob = this.AddUser("bob", "FDT.Engineer");
            // Replaces bob's roles with every configured role, the administrator and the engineer.
            users.SetUserRoles(bob, users.Roles.ToList());
            // eve is created and removed at once, so neither file may hold a line for her.
            users.RemoveUser(this.AddUser("eve"));
            // The files are read only after Terminate.
            this.framework.Terminate();

            // One DES line per user: "name|password|sid" and "name|role#role".
            Assert.Equal(new[] { "admin||", "bob||" }, File.ReadAllLines(this.UsersFile).Select(Encryption.Decrypt).OrderBy(l => l));
            // The lines are sorted before comparing, so the order of the lines in the file does
            // not matter; the order of the roles within bob's line does.
            Assert.Equal(new[] { "admin|Syritia.UserAdministrator", "bob|Syritia.UserAdministrator#FDT.Engineer" }, File.ReadAllLines(this.RolesFile).Select(Encryption.Decrypt).OrderBy(l => l));

            // Same folder, so the new framework reads the files the last one wrote.
            this.Start();
            users = this.Service<IUserAdministration>();
            Assert.Equal(new[] { "admin", "bob" }, users.Users.Select(u => u.Name).OrderBy(n => n));
            Assert.Equal(2, users.GetUserRoles(users.GetUser("bob")).Count);
            Assert.True(this.Service<IUserLogin>().Authenticate("bob", string.Empty));
        }

        [Fact]
        public void LoginRefusesAWrongPasswordAndLogoutTakesTheRightsAway()
        {
            this.Start();
            this.AddUser("admin", Admin);
            this.AddUser("bob", "FDT.Engineer");
            var login = this.Service<IUserLogin>();
            var authentication = this.Service<IAuthentication>();
            var rights = this.Service<IAuthorizationService>();
            // The component itself is fetched because its commands are not part of the services.
            object loginComponent = this.framework.GetComponent("Syritia.UserManagement.UserLogin");

            Assert.True(login.Authenticate("admin", string.Empty));
            // The new password comes first and the old one second.
            Assert.True(login.ChangeUserPassword("Secret#12", string.Empty));
            Assert.Equal(CommandStates.Enabled, State(loginComponent, "Tools.Logout"));
            Assert.Equal(CommandStates.Disabled, State(loginComponent, "Tools.Login"));

            // Setting the identity to null logs out; the rights and the Login and Logout command
            // states follow it.
            authentication.Identity = null;
            Assert.False(rights.HasRight(AdminRight));
            Assert.Equal(CommandStates.Enabled, State(loginComponent, "Tools.Login"));
            // The changed password has replaced the empty one.
            Assert.False(login.Authenticate("admin", string.Empty));
            Assert.False(login.Authenticate("nobody", string.Empty));
            Assert.Null(authentication.Identity);

            Assert.True(login.Authenticate("admin", "Secret#12"));
            Assert.True(rights.HasRight(AdminRight));
            // Logging in as bob replaces admin as the current identity.
            Assert.True(login.Authenticate("bob", string.Empty));
            Assert.False(rights.HasRight(AdminRight));
            // Granted through FDT.Engineer in the default expression "FDT.Engineer OR
            // Syritia.UserAdministrator".
            Assert.True(rights.HasRight("Project.Edit"));
        }

        [Fact]
        public void ChangingThePasswordNeedsTheOldOneAndLastsOverARestart()
        {
            this.Start();
            this.AddUser("admin", Admin);
            var login = this.Service<IUserLogin>();
            // With nobody logged in the change throws instead of returning false.
            Assert.Throws<SyritiaUserManagementException>(() => login.ChangeUserPassword("x", string.Empty));
            Assert.True(login.Authenticate("admin", string.Empty));

            // A wrong old password gives false and keeps the current password.
            Assert.False(login.ChangeUserPassword("Secret#12", "wrong"));
            Assert.True(login.ChangeUserPassword("Secret#12", string.Empty));
            Assert.True(login.CheckUserPassword("Secret#12"));
            this.framework.Terminate();

            this.Start();
            Assert.False(this.Service<IUserLogin>().Authenticate("admin", string.Empty));
            Assert.True(this.Service<IUserLogin>().Authenticate("admin", "Secret#12"));
        }

        [Fact]
        public void APasswordWithABarLastsOverARestart()
        {
            this.Start();
            this.AddUser("admin", Admin);
            var login = this.Service<IUserLogin>();
            Assert.True(login.Authenticate("admin", string.Empty));
            // The bar is the field separator in the users file lines ("name|password|sid"), so
            // this password must still read back whole after the restart.
            Assert.True(login.ChangeUserPassword("Se|cret#12", string.Empty));
            this.framework.Terminate();

            this.Start();
            Assert.True(this.Service<IUserLogin>().Authenticate("admin", "Se|cret#12"));
        }

        [Fact]
        public void NewRolesOfTheLoggedInUserAreHisCurrentRoles()
        {
            this.Start();
            IIdentity bob = this.AddUser("bob", "FDT.Engineer");
            this.Service<IUserLogin>().Authenticate("bob", string.Empty);
            var users = this.Service<IUserAdministration>();

            // The roles change while bob is logged in; CurrentRoles must show the new list and not
            // the one read at login.
            users.SetUserRoles(bob, users.Roles.Where(r => r.SystemName == Admin).ToList());

            Assert.Equal(new[] { Admin }, this.Service<IRoleAccess>().CurrentRoles.Select(r => r.SystemName));
        }

        /// <summary>
        /// Expected scores: eight lower-case letters give 8; an upper-case letter, sign or digit in
        /// their place gives 10; all three together give 15; eight digits give 4; the 33-letter
        /// case gives 20.
        /// </summary>
        [Theory]
        [InlineData("", 0)]
        [InlineData("qwe", 3)]
        [InlineData("qwertzui", 8)]
        [InlineData("aBcdefgh", 10)]
        [InlineData("ab!cdefg", 10)]
        [InlineData("abc1defg", 10)]
        [InlineData("aB!1defg", 15)]
        [InlineData("abcd", 2)]
        [InlineData("12345678", 4)]
        [InlineData("abcdefghijklmnopqrstuvwxyzABCDEFG", 20)]
        public void PasswordQualityFollowsItsRules(string password, int quality)
        {
            Assert.Equal(quality, PasswordQuality.CalculateQuality(password));
        }

        [Fact]
        public void TheChangePasswordDialogTakesOnlyAVerifiedPasswordOfTheMinimumQuality()
        {
            this.Start();
            this.AddUser("admin", Admin);
            var login = this.Service<IUserLogin>();
            login.Authenticate("admin", string.Empty);
            using (var form = new ChangePasswordForm(login))
            {
                // "aB!1defg" scores 15 in the theory above, well over this minimum.
                form.MinimumPasswordQuality = 6;
                var ok = (Button)form.Controls.Find("buttonOK", true).Single();
                // Empty fields: OK starts disabled.
                Assert.False(ok.Enabled);
                form.NewPassword = "abc";
                form.VerifyPassword = "abc";
                // Both fields agree here, yet OK stays disabled for "abc".
                Assert.False(ok.Enabled);
                form.NewPassword = "aB!1defg";
                // Enough quality but no matching verification yet: OK stays disabled.
                Assert.False(ok.Enabled);
                form.VerifyPassword = "aB!1defg";
                Assert.True(ok.Enabled);
            }
        }

        [Fact]
        public void RightExpressionsParseOrAndAndParentheses()
        {
            this.Start();
            // Evaluates an expression against roles made from the given names; "R" is the right
            // name and the context is null.
            Func<string, string[], bool> eval = (expression, roles) => RightExpressionParser.ParseExpression(expression)
                .Evaluate(roles.Select(r => (IRole)new Role(r)).ToList(), "R", null);

            Assert.Equal(new[] { "(", "A", "OR", "B", ")", "AND", "C" }, RightExpressionParser.GetTokens("(A OR B) AND C"));
            Assert.True(eval("A OR B OR C", new[] { "C" }));
            Assert.False(eval("A AND B", new[] { "A" }));
            Assert.True(eval("A AND B", new[] { "B", "A" }));
            Assert.True(eval("(A AND B) OR C", new[] { "C" }));
            // B and C are both present, but the AND still needs A.
            Assert.False(eval("A AND (B OR C)", new[] { "B", "C" }));
            // A blank expression evaluates to true even with no roles.
            Assert.True(eval("  ", new string[0]));
            // Two names with no operator between them are refused already by the tokenizer.
            Assert.Throws<ArgumentException>(() => RightExpressionParser.GetTokens("User Administrator"));
            Assert.ThrowsAny<ArgumentException>(() => RightExpressionParser.ParseExpression("A OR"));
            Assert.Throws<ArgumentException>(() => RightExpressionParser.ParseExpression("(A OR B"));
        }

        [Fact]
        public void RightExpressionsKeepEveryOperandAndRoleNamesHoldingAnOperatorWord()
        {
            this.Start();
            Func<string, string[], bool> eval = (expression, roles) => RightExpressionParser.ParseExpression(expression)
                .Evaluate(roles.Select(r => (IRole)new Role(r)).ToList(), "R", null);

            // A lone operand inside parentheses is kept as an operand.
            Assert.True(eval("(A) OR (B)", new[] { "B" }));
            Assert.True(eval("A AND B OR C", new[] { "C" }));
            // OR inside OPERATOR and BRAND does not split them; each name stays one operand.
            Assert.True(eval("OPERATOR OR BRAND", new[] { "BRAND" }));
        }

        [Fact]
        public void HasRightGrantsUnknownRightsAndAsksOutsideChecksByTheirVolatility()
        {
            // Project.Edit now needs the engineer role and also a true answer from CountingCheck.
            this.Start("FDT.Engineer AND Syritia.Tests.UserManagement.CountingCheck");
            this.AddUser("bob", "FDT.Engineer");
            var rights = this.Service<IAuthorizationService>();
            // A right that is not configured is granted, and so is a null right with a null
            // context.
            Assert.True(rights.HasRight("No.Such.Right"));
            Assert.True(rights.HasRight(null, null));
            // Nobody is logged in yet, so the administrator right is refused.
            Assert.False(rights.HasRight(AdminRight));

            CountingCheck.Kind = ResultVolatility.Stable;
            CountingCheck.Calls = 0;
            this.Service<IUserLogin>().Authenticate("bob", string.Empty);
            Assert.True(rights.HasRight("Project.Edit", "granted"));
            Assert.False(rights.HasRight("Project.Edit", "other"));
            Assert.True(rights.HasRight("Project.Edit", "granted"));
            // Stable results are not cached here: all three calls reach the check, including the
            // repeated "granted".
            Assert.Equal(3, CountingCheck.Calls);

            // A context-bound result is asked once per context until the roles change.
            CountingCheck.Kind = ResultVolatility.ContextData;
            CountingCheck.Calls = 0;
            Assert.True(rights.HasRight("Project.Edit", "granted"));
            Assert.True(rights.HasRight("Project.Edit", "granted"));
            // The second call with the same context is answered without asking the check.
            Assert.Equal(1, CountingCheck.Calls);
            // Reset, since the static value would otherwise carry over into later tests.
            CountingCheck.Kind = ResultVolatility.Stable;
        }

        [Fact]
        public void RightsAdministrationChangesTheRightsAndTheCommandsFollow()
        {
            this.Start();
            this.AddUser("admin", Admin);
            this.AddUser("bob", "FDT.Engineer");
            this.Service<IUserLogin>().Authenticate("bob", string.Empty);
            var administration = this.Service<IRightAdministration>();
            var rights = this.Service<IAuthorizationService>();
            object userManager = this.framework.GetComponent("Syritia.UserManagement.UserManager");
            int changes = 0;
            // Counts the RightsChanged events so the test can check that exactly one is raised.
            rights.RightsChanged += (s, e) => changes++;
            // bob lacks the administrator right, so the command is hidden.
            Assert.Equal(CommandStates.Invisible, State(userManager, "Tools.UserAdministration"));
            IRole engineer = administration.AllRoles.Single(r => r.SystemName == "FDT.Engineer");
            Assert.False(administration.HasRight(engineer, AdminRight));

            // A new expression takes effect for the user already logged in, without a new login.
            administration.SetRightExpression(AdminRight, "Syritia.UserAdministrator OR FDT.Engineer");

            Assert.Equal(1, changes);
            Assert.True(administration.HasRight(engineer, AdminRight));
            Assert.True(rights.HasRight(AdminRight));
            // The command state follows the right as soon as it changes.
            Assert.Equal(CommandStates.Default, State(userManager, "Tools.UserAdministration"));
            Assert.Equal("Syritia.UserAdministrator OR FDT.Engineer", administration.AllRights.Single(r => r.Name == AdminRight).Expression);
            // An unbalanced parenthesis is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => administration.SetRightExpression(AdminRight, "(FDT.Engineer"));
        }

        [Fact]
        public void ARightExpressionWithAnUnknownRoleIsRefusedAndAValidOneTakenAfterIt()
        {
            this.Start();
            var administration = this.Service<IRightAdministration>();

            // An expression naming a role that is not configured is refused.
            Assert.Throws<ArgumentException>(() => administration.SetRightExpression(AdminRight, "No.Such.Role"));
            // After the refusal, a valid expression is still taken, and it is the one stored.
            administration.SetRightExpression(AdminRight, "Syritia.UserAdministrator OR FDT.Engineer");

            Assert.Equal("Syritia.UserAdministrator OR FDT.Engineer", administration.AllRights.Single(r => r.Name == AdminRight).Expression);
        }
    }
}
