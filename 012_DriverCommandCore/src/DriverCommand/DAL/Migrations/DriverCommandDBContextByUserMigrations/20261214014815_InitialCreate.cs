using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace DriverCommand.DAL.Migrations.DriverCommandDBContextByUserMigrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "AppDetailResponse",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Package = table.Column<string>(type: "TEXT", nullable: true),
                    Md5 = table.Column<string>(type: "TEXT", nullable: true),
                    File_hash_sha256 = table.Column<string>(type: "TEXT", nullable: true),
                    DescriptionUrl = table.Column<string>(type: "TEXT", nullable: true),
                    File_size = table.Column<float>(type: "REAL", nullable: false),
                    Change_log = table.Column<string>(type: "TEXT", nullable: true),
                    ReleaseNote = table.Column<string>(type: "TEXT", nullable: true),
                    Dependances = table.Column<string>(type: "TEXT", nullable: true),
                    Category = table.Column<int>(type: "INTEGER", nullable: false),
                    Model = table.Column<string>(type: "TEXT", nullable: false),
                    Version = table.Column<string>(type: "TEXT", nullable: false),
                    Brand = table.Column<string>(type: "TEXT", nullable: false),
                    Parameters = table.Column<string>(type: "TEXT", nullable: true),
                    Advanced_param1 = table.Column<string>(type: "TEXT", nullable: true),
                    Advanced_param2 = table.Column<string>(type: "TEXT", nullable: true),
                    Advanced_param3 = table.Column<string>(type: "TEXT", nullable: true),
                    Modify_date = table.Column<string>(type: "TEXT", nullable: false),
                    For_groups = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AppDetailResponse", x => x.ID);
                });

            migrationBuilder.CreateTable(
                name: "DriverDetailResponse",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Vendor = table.Column<string>(type: "TEXT", nullable: true),
                    Severity = table.Column<int>(type: "INTEGER", nullable: false),
                    Name_eng = table.Column<string>(type: "TEXT", nullable: true),
                    Name_chs = table.Column<string>(type: "TEXT", nullable: true),
                    Name_cht = table.Column<string>(type: "TEXT", nullable: true),
                    Install_command = table.Column<string>(type: "TEXT", nullable: true),
                    Reg_key = table.Column<string>(type: "TEXT", nullable: true),
                    Link = table.Column<string>(type: "TEXT", nullable: true),
                    Category = table.Column<int>(type: "INTEGER", nullable: false),
                    Size = table.Column<int>(type: "INTEGER", nullable: false),
                    Internal_category = table.Column<string>(type: "TEXT", nullable: true),
                    Inf = table.Column<string>(type: "TEXT", nullable: true),
                    Mechanism = table.Column<int>(type: "INTEGER", nullable: false),
                    Hw_id = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DriverDetailResponse", x => x.Id);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "AppDetailResponse");

            migrationBuilder.DropTable(
                name: "DriverDetailResponse");
        }
    }
}
