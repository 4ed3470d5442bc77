/*
 * Builds the SQLite schema for the update records. Hotfixes holds done flags, Profiles holds
 * package entries, and UpdatedTasks holds one row per product that points at a profile. Up creates
 * Profiles before UpdatedTasks so that the foreign key has a table to name. Down drops
 * UpdatedTasks before Profiles.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace IxmeNix.DAL.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQLite has no boolean type, so Done is stored as INTEGER. The Autoincrement
            // annotation keeps SQLite from giving a deleted row's ID to a new row.
            migrationBuilder.CreateTable(
                name: "Hotfixes",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Done = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Hotfixes", x => x.ID);
                });

            // Besides ID, only Category, Model, Version, Brand, Modify_date, For_groups and
            // File_size must be set. Modify_date is kept as TEXT rather than a date type, and
            // File_size is kept as REAL.
            migrationBuilder.CreateTable(
                name: "Profiles",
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
                    table.PrimaryKey("PK_Profiles", x => x.ID);
                });

            migrationBuilder.CreateTable(
                name: "UpdatedTasks",
                columns: table => new
                {
                    ProductCode = table.Column<string>(type: "TEXT", nullable: false),
                    ModelName = table.Column<string>(type: "TEXT", nullable: false),
                    LastId = table.Column<int>(type: "INTEGER", nullable: false),
                    LastUpdateVersion = table.Column<string>(type: "TEXT", nullable: false),
                    LastUpdateDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Status = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The key is ProductCode, not a generated ID, so each product has at most one
                    // task row. Inserting a second row for the same product fails rather than
                    // adding history.
                    table.PrimaryKey("PK_UpdatedTasks", x => x.ProductCode);
                    // Cascade means that deleting a Profiles row also deletes every task whose
                    // LastId names it. While SQLite enforces foreign keys, a task cannot be saved
                    // with a LastId that matches no profile.
                    table.ForeignKey(
                        name: "FK_UpdatedTasks_Profiles_LastId",
                        column: x => x.LastId,
                        principalTable: "Profiles",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // Indexes LastId so that finding or cascading the tasks of one profile need not scan
            // the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_UpdatedTasks_LastId",
                table: "UpdatedTasks",
                column: "LastId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Hotfixes has no links to the other tables, so its place in this order does not
            // matter. UpdatedTasks must go before Profiles, which its foreign key points to.
            migrationBuilder.DropTable(
                name: "Hotfixes");

            migrationBuilder.DropTable(
                name: "UpdatedTasks");

            migrationBuilder.DropTable(
                name: "Profiles");
        }
    }
}
