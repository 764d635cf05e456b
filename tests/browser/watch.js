// The page's script in headless Chromium: opens <site>index.aspx, clicks <item> in the tree, prints what the page shows,
// writes <value> and waits until the page shows it after a refresh.
const { chromium } = require('playwright-core');
const [site, item, value] = process.argv.slice(2);

(async () => {
	const browser = await chromium.launch({ executablePath: '/usr/bin/chromium', args: ['--no-sandbox', '--disable-gpu',
		'--disable-quic', '--no-first-run', '--disable-background-networking', '--disable-component-update', '--disable-sync'] });
	try {
		const page = await browser.newPage();
		await page.goto(site + 'index.aspx');
		await page.click('a:text-is("' + item + '")');
		await page.waitForFunction(() => document.getElementById('watch_value').textContent != ''
			&& document.getElementById('watch_access').textContent != '');
		for (const field of ['name', 'value', 'type', 'time', 'quality', 'access'])
			console.log(field + ': ' + await page.textContent('#watch_' + field));
		await page.fill('#writeValue', value);
		await page.click('input[value=Write]');
		await page.waitForFunction(() => document.getElementById('writeStatus').textContent != '');
		console.log('write: ' + await page.textContent('#writeStatus'));
		await page.waitForFunction(v => document.getElementById('watch_value').textContent == v, value, { timeout: 30000 });
		console.log('shown: ' + value);
	} finally {
		await browser.close();
	}
})().catch(e => { console.error(e.message); process.exit(1); });
