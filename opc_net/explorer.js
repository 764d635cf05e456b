/*
 *	 The script of the explorer pages: connects to services.aspx, shows the item
 *	 chosen in the tree with watch(node, i), keeps it current at the update rate
 *	 and writes new values.
 */
var services = 'services.aspx';
var subscription = null;
var items = {};
var access = {};
var current = null;
var error = '';
var fields = ['name', 'description', 'value', 'type', 'time', 'quality'];

// sends a query to services.aspx, with a form as POST
function request(query, form, done) {
	var http = new XMLHttpRequest();
	http.open(form == null ? 'GET' : 'POST', services + '?' + query, true);
	http.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
	http.onload = function () { done(http.responseXML); };
	http.send(form);
}

function text(element, tag) {
	var found = element.getElementsByTagName(tag);
	return found.length > 0 ? found[0].textContent : null;
}

// stores the items of an answer and shows the watched one again
function update(xml) {
	var list = xml.getElementsByTagName('item');
	error = text(xml, 'status') == 'S_OK' ? '' : text(xml, 'status') + ': ' + text(xml, 'error');
	for (var n = 0; n < list.length; n++) {
		var id = text(list[n], 'id');
		items[id] = items[id] || {};
		for (var f = 0; f < fields.length; f++) {
			var value = text(list[n], fields[f]);
			if (value != null) {
				items[id][fields[f]] = value;
			}
		}
	}
	show();
}

function connect() {
	if (document.getElementById('debug').value == 'true') {
		services = 'visualdemo/services.aspx';
	}
	request(document.getElementById('settingsMode').value == 'true' ? 'subscribe' : 'connect', null, function (xml) {
		subscription = text(xml, 'subscription');
		update(xml);
		if (subscription != null) {
			setInterval(refresh, document.getElementById('settingsRate').value * 1000);
		}
	});
	request('property', null, function (xml) {
		var list = xml.getElementsByTagName('item');
		for (var n = 0; n < list.length; n++) {
			access[list[n].textContent] = list[n].getAttribute('access');
		}
		show();
	});
}

function refresh() {
	if (subscription == 'READ') {
		request('read', null, update);
	} else {
		request('poll', 'sid=' + encodeURIComponent(subscription), update);
	}
}

// shows item i of config.xml
function watch(node, i) {
	var html = '<table>';
	current = i;
	for (var f = 0; f < fields.length; f++) {
		html += '<tr><td>' + fields[f] + '</td><td id="watch_' + fields[f] + '"></td></tr>';
	}
	html += '<tr><td>access</td><td id="watch_access"></td></tr></table>';
	html += '<p id="writeRow">New value: <input type="text" id="writeValue" onkeydown="if (event.keyCode == 13) { writeItem(); return false; }" />';
	html += ' <input type="button" value="Write" onclick="writeItem()" /> <span id="writeStatus"></span></p>';
	document.getElementById('watch').innerHTML = html + '<p id="watchError"></p>';
	show();
}

function show() {
	var item = items[current];
	if (current == null) {
		return;
	}
	document.getElementById('watchError').textContent = error;
	if (item == null) {
		return;
	}
	for (var f = 0; f < fields.length; f++) {
		document.getElementById('watch_' + fields[f]).textContent = item[fields[f]] || '';
	}
	document.getElementById('watch_access').textContent = access[item.name] || '';
	document.getElementById('writeRow').style.display = /write/.test(access[item.name]) ? '' : 'none';
}

function writeItem() {
	var item = items[current];
	request('write', 'name=' + encodeURIComponent(item.name)
		+ '&value=' + encodeURIComponent(document.getElementById('writeValue').value)
		+ '&type=' + encodeURIComponent(item.type), function (xml) {
		var status = text(xml, 'status');
		document.getElementById('writeStatus').textContent = status == 'S_OK' ? status : status + ': ' + text(xml, 'error');
	});
}

window.addEventListener('load', connect);
window.addEventListener('pagehide', function () {
	if (subscription != null && subscription != 'READ') {
		navigator.sendBeacon(services + '?cancel', new URLSearchParams({ sid: subscription }));
	}
});
