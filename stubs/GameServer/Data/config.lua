-- The config host's copy (GET /config.lua): LoadConfigOfLua downloads it into the data folder's LuaRoot and reads it into GlobalConfig; a key left out reads as 0.
return {
    AI_MODE = 0,
    LISTEN_ADDR = "127.0.0.1",
    LISTEN_PORT = 18090,
}
