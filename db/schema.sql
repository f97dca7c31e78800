-- The game's high scores and saved games, as DatabaseController's queries name them, and the game's account,
-- which may read, add and update them alone.
CREATE DATABASE IF NOT EXISTS spacebattle_highscores;
USE spacebattle_highscores;
CREATE TABLE IF NOT EXISTS highscores (
	playerid INT AUTO_INCREMENT PRIMARY KEY,
	playername VARCHAR(32) NOT NULL,
	playerscore INT NOT NULL
);
CREATE TABLE IF NOT EXISTS playersinfo (
	playerid INT PRIMARY KEY,
	playerscore INT NOT NULL,
	gamelevel INT NOT NULL,
	playerlife INT NOT NULL,
	playerxpos DOUBLE NOT NULL,
	playerypos DOUBLE NOT NULL
);
CREATE USER IF NOT EXISTS spacebattle@localhost;
GRANT SELECT, INSERT, UPDATE ON spacebattle_highscores.* TO spacebattle@localhost;
