using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace DriverCommand.DAL.Migrations.DriverCommandDBContextMigrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "RSAKeyDetail",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ProgramDataMachineKey = table.Column<string>(type: "TEXT", nullable: true),
                    AppDataMachineKey = table.Column<string>(type: "TEXT", nullable: true),
                    KeyVersion = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RSAKeyDetail", x => x.ID);
                });

            migrationBuilder.CreateTable(
                name: "SupportedDriver",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    RemoteDriverName = table.Column<string>(type: "TEXT", nullable: true),
                    Mechanism = table.Column<int>(type: "INTEGER", nullable: false),
                    LocalDriverName = table.Column<string>(type: "TEXT", nullable: true),
                    Hw_id = table.Column<string>(type: "TEXT", nullable: true),
                    Category = table.Column<int>(type: "INTEGER", nullable: false),
                    Reg_key = table.Column<string>(type: "TEXT", nullable: true),
                    Inf = table.Column<string>(type: "TEXT", nullable: true),
                    MatchRemoteVersion = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SupportedDriver", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "UpdatableDriver",
                columns: table => new
                {
                    AcceptedTime = table.Column<string>(type: "TEXT", nullable: false),
                    ID = table.Column<int>(type: "INTEGER", nullable: false),
                    SHA256 = table.Column<string>(type: "TEXT", nullable: true),
                    InstallBatchFilePath = table.Column<string>(type: "TEXT", nullable: true),
                    Category = table.Column<int>(type: "INTEGER", nullable: false),
                    UpdatedTime = table.Column<string>(type: "TEXT", nullable: true),
                    ProccessTime = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Priority = table.Column<int>(type: "INTEGER", nullable: false),
                    Version = table.Column<string>(type: "TEXT", nullable: true),
                    State = table.Column<int>(type: "INTEGER", nullable: false),
                    IsPause = table.Column<bool>(type: "INTEGER", nullable: false),
                    ErrorCode = table.Column<int>(type: "INTEGER", nullable: false),
                    FileSize = table.Column<double>(type: "REAL", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UpdatableDriver", x => new { x.AcceptedTime, x.ID });
                });

            migrationBuilder.CreateTable(
                name: "UpdatableHistory",
                columns: table => new
                {
                    AcceptedTime = table.Column<string>(type: "TEXT", nullable: false),
                    ID = table.Column<int>(type: "INTEGER", nullable: false),
                    ComponentType = table.Column<int>(type: "INTEGER", nullable: false),
                    Category = table.Column<string>(type: "TEXT", nullable: true),
                    UpdatedTime = table.Column<string>(type: "TEXT", nullable: true),
                    ProccessTime = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Priority = table.Column<int>(type: "INTEGER", nullable: false),
                    Version = table.Column<string>(type: "TEXT", nullable: true),
                    State = table.Column<int>(type: "INTEGER", nullable: false),
                    IsPause = table.Column<bool>(type: "INTEGER", nullable: false),
                    ErrorCode = table.Column<int>(type: "INTEGER", nullable: false),
                    FileSize = table.Column<double>(type: "REAL", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UpdatableHistory", x => new { x.AcceptedTime, x.ID });
                });

            migrationBuilder.CreateTable(
                name: "UpdatableWindowsKBs",
                columns: table => new
                {
                    AcceptedTime = table.Column<string>(type: "TEXT", nullable: false),
                    ID = table.Column<int>(type: "INTEGER", nullable: false),
                    Category = table.Column<int>(type: "INTEGER", nullable: false),
                    FileSize = table.Column<double>(type: "REAL", nullable: false),
                    UpdatedTime = table.Column<string>(type: "TEXT", nullable: true),
                    ProccessTime = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Priority = table.Column<int>(type: "INTEGER", nullable: false),
                    Version = table.Column<string>(type: "TEXT", nullable: true),
                    State = table.Column<int>(type: "INTEGER", nullable: false),
                    IsPause = table.Column<bool>(type: "INTEGER", nullable: false),
                    ErrorCode = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UpdatableWindowsKBs", x => new { x.AcceptedTime, x.ID });
                });

            migrationBuilder.CreateTable(
                name: "UserFeedbacks",
                columns: table => new
                {
                    FeedbackTime = table.Column<string>(type: "TEXT", nullable: false),
                    AppVersion = table.Column<string>(type: "TEXT", nullable: true),
                    Rating = table.Column<int>(type: "INTEGER", nullable: false),
                    Comment = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserFeedbacks", x => x.FeedbackTime);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "RSAKeyDetail");

            migrationBuilder.DropTable(
                name: "SupportedDriver");

            migrationBuilder.DropTable(
                name: "UpdatableDriver");

            migrationBuilder.DropTable(
                name: "UpdatableHistory");

            migrationBuilder.DropTable(
                name: "UpdatableWindowsKBs");

            migrationBuilder.DropTable(
                name: "UserFeedbacks");
        }
    }
}
