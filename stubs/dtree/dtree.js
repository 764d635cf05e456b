// Stand-in for the dTree script library, written from the calls the site makes: new dTree(name),
// add(id, parent, name[, url]), document.write(tree), openAll() and closeAll(). Folders open and close
// with a click on their name; items are links. No images.
function dTree(name) {
	this.name = name;
	this.nodes = [];
}

dTree.prototype.add = function (id, pid, name, url) {
	this.nodes.push({ id: id, pid: pid, name: name, url: url, folder: false });
};

// The HTML of the children of node pid; names come as HTML already.
dTree.prototype.html = function (pid) {
	var html = '';
	for (var i = 0; i < this.nodes.length; i++) {
		var node = this.nodes[i];
		if (node.pid != pid)
			continue;
		var children = this.html(node.id);
		node.folder = children != '';
		if (node.folder)
			html += '<div><a href="javascript: ' + this.name + '.toggle(' + node.id + ');">' + node.name + '</a>'
				+ '<div id="' + this.name + node.id + '" style="margin-left: 18px">' + children + '</div></div>';
		else
			html += '<div>' + (node.url ? '<a href="' + node.url + '">' + node.name + '</a>' : node.name) + '</div>';
	}
	return html;
};

dTree.prototype.toString = function () {
	return '<div class="dtree">' + this.html(-1) + '</div>';
};

// Opens or closes a folder; without open it switches.
dTree.prototype.toggle = function (id, open) {
	var children = document.getElementById(this.name + id).style;
	if (open === undefined)
		open = children.display == 'none';
	children.display = open ? '' : 'none';
};

dTree.prototype.all = function (open) {
	for (var i = 0; i < this.nodes.length; i++)
		if (this.nodes[i].folder && this.nodes[i].pid != -1)
			this.toggle(this.nodes[i].id, open);
};

dTree.prototype.openAll = function () {
	this.all(true);
};

dTree.prototype.closeAll = function () {
	this.all(false);
};
