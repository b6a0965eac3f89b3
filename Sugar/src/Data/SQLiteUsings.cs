// The game's files name sqlite-net's SQLiteConnection, [PrimaryKey], [AutoIncrement] and [Ignore] without a namespace:
// its copy of sqlite-net stood in the game's own namespace. The package (sqlite-net-pcl) keeps them in SQLite.
global using SQLite;
