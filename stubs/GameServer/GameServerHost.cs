// Stands in for the game's remote server (the five .php addresses under /xe/BPGame/v10/), backed by MariaDB's gamedb2012.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using MySqlConnector;

/// <summary>
/// HTTP server on loopback that runs the SQL statements the game posts (form field mswstatement,
/// and mswstatement1 for sendfriendmessage) and answers in the remote-data format MSWResultParser
/// reads: one line, a JSON array of row objects with string values. Requests usually arrive in
/// proxy form (absolute URI); routing uses only the path's last segment. An SQL error answers
/// HTTP 500 with the message. The form field mswdatabase is ignored: the connection's database is used.
/// </summary>
public static class GameServerHost
{
	/// <summary>The default connection: MariaDB's root over the local unix socket (works when run as root).</summary>
	public const string DefaultConnectionString =
		"Server=/run/mysqld/mysqld.sock;Protocol=Unix;User ID=root;Database=gamedb2012;AllowUserVariables=true;CharSet=utf8mb4";

	/// <summary>GAME_DB if set, else <see cref="DefaultConnectionString"/>.</summary>
	public static string ConnectionStringFromEnvironment()
	{
		string s = Environment.GetEnvironmentVariable("GAME_DB");
		return string.IsNullOrWhiteSpace(s) ? DefaultConnectionString : s;
	}

	/// <summary>Starts serving on 127.0.0.1:port (0 picks a free port, see <see cref="Running.Port"/>); Dispose stops it.</summary>
	public static Running Start(int port, string connectionString)
	{
		WebApplicationBuilder builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
		builder.Services.AddSingleton<IHostLifetime, NoSignalLifetime>();
		builder.WebHost.UseKestrelCore().ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));
		WebApplication app = builder.Build();
		app.Run(context => Handle(context, connectionString));
		app.StartAsync().GetAwaiter().GetResult();
		return new Running(app);
	}

	public sealed class Running : IDisposable
	{
		private readonly WebApplication app;

		internal Running(WebApplication app)
		{
			this.app = app;
			foreach (string address in app.Urls)
				Port = new Uri(address).Port;
		}

		public int Port { get; private set; }

		public void Dispose()
		{
			app.StopAsync().GetAwaiter().GetResult();
			((IDisposable)app).Dispose();
		}
	}

	/// <summary>Leaves the process's signals alone (the default lifetime would take Ctrl+C/SIGTERM of a test process).</summary>
	private sealed class NoSignalLifetime : IHostLifetime
	{
		public Task WaitForStartAsync(CancellationToken cancellationToken) { return Task.CompletedTask; }
		public Task StopAsync(CancellationToken cancellationToken) { return Task.CompletedTask; }
	}

	private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	private static async Task Handle(HttpContext context, string connectionString)
	{
		string path = context.Request.Path.Value ?? "";
		string address = path.Substring(path.LastIndexOf('/') + 1);
		IFormCollection form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : FormCollection.Empty;
		string statement = form["mswstatement"].ToString();
		string statement1 = form["mswstatement1"].ToString();
		string uniqueData = form["mswuniquedata"].ToString();

		string shown = statement.Length > 160 ? statement.Substring(0, 160) + "..." : statement;
		Console.WriteLine("[GameServer] " + address + ": " + shown);

		List<Dictionary<string, string>> answer;
		try
		{
			using (MySqlConnection connection = new MySqlConnection(connectionString))
			{
				await connection.OpenAsync();
				switch (address)
				{
					case "selectuserwrapper.php":
					{
						List<Dictionary<string, string>> rows = Rows(connection, statement);
						string count = "0";
						if (rows.Count > 0)
						{
							foreach (string value in rows[0].Values)
							{
								count = value;
								break;
							}
						}
						answer = OneField("UserCount", count);
						break;
					}
					case "createselectuser.php":
					{
						long id = Insert(connection, statement);
						string userName = "";
						using (MySqlCommand read = new MySqlCommand("SELECT userName FROM BP_UserBaseTableInfo WHERE UserID = @id", connection))
						{
							read.Parameters.AddWithValue("@id", id);
							userName = Convert.ToString(read.ExecuteScalar(), CultureInfo.InvariantCulture);
						}
						using (MySqlCommand score = new MySqlCommand(
							"INSERT INTO BP_ScoreTableInfo (UserID, UniqueName, userNickName) VALUES (@id, @unique, @name)", connection))
						{
							score.Parameters.AddWithValue("@id", id);
							score.Parameters.AddWithValue("@unique", uniqueData);
							score.Parameters.AddWithValue("@name", userName);
							score.ExecuteNonQuery();
						}
						answer = OneField("UserAutoID", id.ToString(CultureInfo.InvariantCulture));
						break;
					}
					case "sendfriendmessage.php":
					{
						long id = Insert(connection, statement);
						if (!string.IsNullOrWhiteSpace(statement1))
							Insert(connection, statement1);
						answer = OneField("InviteCountID", id.ToString(CultureInfo.InvariantCulture));
						break;
					}
					case "getdatabasetableinfo.php":
					case "selectupdatequerywrapper.php":
						answer = Rows(connection, statement);
						break;
					default:
						context.Response.StatusCode = 404;
						return;
				}
			}
		}
		catch (MySqlException e)
		{
			Console.WriteLine("[GameServer] " + address + " SQL error: " + e.Message);
			context.Response.StatusCode = 500;
			context.Response.ContentType = "text/plain; charset=utf-8";
			await context.Response.WriteAsync(e.Message);
			return;
		}

		context.Response.ContentType = "application/json; charset=utf-8";
		await context.Response.WriteAsync(JsonSerializer.Serialize(answer, Json));
	}

	private static List<Dictionary<string, string>> OneField(string name, string value)
	{
		return new List<Dictionary<string, string>> { new Dictionary<string, string> { { name, value } } };
	}

	/// <summary>Runs the statement(s) as sent; returns the rows of every result set (NULL as ""). A blank statement does nothing.</summary>
	private static List<Dictionary<string, string>> Rows(MySqlConnection connection, string sql)
	{
		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		if (string.IsNullOrWhiteSpace(sql))
			return rows;
		using (MySqlCommand command = new MySqlCommand(sql, connection))
		using (MySqlDataReader reader = command.ExecuteReader())
		{
			do
			{
				while (reader.Read())
				{
					Dictionary<string, string> row = new Dictionary<string, string>();
					for (int i = 0; i < reader.FieldCount; i++)
						row[reader.GetName(i)] = reader.IsDBNull(i) ? "" : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
					rows.Add(row);
				}
			} while (reader.NextResult());
		}
		return rows;
	}

	/// <summary>Runs an INSERT as sent and returns its LAST_INSERT_ID.</summary>
	private static long Insert(MySqlConnection connection, string sql)
	{
		using (MySqlCommand command = new MySqlCommand(sql, connection))
		{
			command.ExecuteNonQuery();
			return command.LastInsertedId;
		}
	}
}
