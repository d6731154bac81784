// Stand-in for the shop's socket.io server: logs each connection, event and disconnect (PORT, default 3000).
const { Server } = require("socket.io");

const port = Number(process.env.PORT) || 3000;
const io = new Server(port);

io.on("connection", (socket) => {
	console.log(`connected ${socket.id}`);
	socket.onAny((name, ...args) => console.log(`event ${name} ${JSON.stringify(args)}`));
	socket.on("disconnect", (reason) => console.log(`disconnected ${socket.id} ${reason}`));
});

console.log(`listening on ${port}`);
